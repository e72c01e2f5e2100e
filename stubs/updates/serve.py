#!/usr/bin/env python3
"""Stands in for the program's update server.

Builds a folder with the update-info file (update.txt: key=value lines), the changelogs and the
zips it names, with their MD5 sums, and serves it on loopback with Python's http.server. The
application zip carries the file given as --installer; each box type's firmware zip carries a
small Intel HEX file. Keys per box type are <UpdatePrefix><setting file name>. With a certificate
and key it serves HTTPS, for the program's own https source.
"""
import argparse
import functools
import hashlib
import http.server
import os
import ssl
import zipfile

PREFIXES = ['MBox', 'MGBox', 'MGBoxV2', 'MGBoxV2_2109', 'MGBoxV2_2307', 'MGPBox', 'MGPBox_2204']


def arguments():
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument('--port', type=int, default=8000)
    parser.add_argument('--folder', default='/tmp/mgbox-updates', help='the folder built and served')
    parser.add_argument('--app-version', default='1.0.1.0')
    parser.add_argument('--firmware-version', default='1.3')
    parser.add_argument('--installer', required=True, help='the file the application zip carries')
    parser.add_argument('--info', default='update.txt', help='name of the update-info file')
    parser.add_argument('--base', help='address the info file gives for the other files (default http://127.0.0.1:PORT/)')
    parser.add_argument('--certificate', help='PEM certificate, with --key, to serve HTTPS')
    parser.add_argument('--key', help='PEM private key of the certificate')
    return parser.parse_args()


def write_zip(folder, name, entry, content):
    """Writes a zip of one entry and returns its MD5 in hex."""
    path = os.path.join(folder, name)
    with zipfile.ZipFile(path, 'w') as archive:
        archive.writestr(entry, content)
    with open(path, 'rb') as stream:
        return hashlib.md5(stream.read()).hexdigest().upper()


def main():
    args = arguments()
    os.makedirs(args.folder, exist_ok=True)
    base = args.base or 'http://127.0.0.1:%d/' % args.port

    with open(args.installer, 'rb') as stream:
        installer = stream.read()
    lines = [
        'AppVersion=' + args.app_version,
        'AppChangelog=' + base + 'AppChangelog.txt',
        'AppDownload=' + base + 'MGBoxSetup.zip',
        'AppMD5=' + write_zip(args.folder, 'MGBoxSetup.zip', os.path.basename(args.installer), installer),
    ]
    with open(os.path.join(args.folder, 'AppChangelog.txt'), 'w') as stream:
        stream.write('Version %s\\n- New readings view' % args.app_version)

    for prefix in PREFIXES:
        changelog = prefix + 'FirmwareChangelog.txt'
        with open(os.path.join(args.folder, changelog), 'w') as stream:
            stream.write('%s firmware %s\\n- Faster start-up' % (prefix, args.firmware_version))
        lines += [
            prefix + 'FirmwareVersion=' + args.firmware_version,
            prefix + 'FirmwareChangelog=' + base + changelog,
            prefix + 'FirmwareDownload=' + base + prefix + 'Firmware.zip',
            prefix + 'FirmwareMD5=' + write_zip(args.folder, prefix + 'Firmware.zip', prefix + '.hex', ':00000001FF\n'),
        ]

    with open(os.path.join(args.folder, args.info), 'w') as stream:
        stream.write('\n'.join(lines) + '\n')

    handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=args.folder)
    server = http.server.ThreadingHTTPServer(('127.0.0.1', args.port), handler)
    if args.certificate:
        context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
        context.load_cert_chain(args.certificate, args.key)
        server.socket = context.wrap_socket(server.socket, server_side=True)
    print('serving %s on %s%s' % (args.folder, base, args.info), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
