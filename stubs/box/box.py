#!/usr/bin/env python3
"""Stands in for the box, a serial meteo/GPS device: a pseudo-terminal linked as /dev/ttyUSB<n>.

Once a second it sends the start-up sentence naming its DeviceType, then $PXDR, $PCAL, $GPGGA,
$GPGSA and a $GPGSV set, built from the values on its command line, each with its NMEA checksum.
It prints every command it receives (@NAME# or @NAME*value#), applies SET_..._CALIBRATION and
RESET_CALIBRATION to the offsets it reports, and answers GET_DEVICE_TYPE with the start-up
sentence. Linking in /dev needs root; Mono needs ptyserial.so preloaded to open the port.
"""
import argparse
import fcntl
import os
import re
import select
import signal
import struct
import sys
import termios
import time
import tty

SATELLITES_PER_MESSAGE = 4


def sentence(body):
    checksum = 0
    for byte in body.encode('ascii'):
        checksum ^= byte
    return '$%s*%02X\r\n' % (body, checksum)


def arguments():
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    parser.add_argument('--port', type=int, default=0, help='n of /dev/ttyUSB<n>')
    parser.add_argument('--type', default='MGBox', help='DeviceType name in the start-up sentence')
    parser.add_argument('--firmware', default='V1.2')
    parser.add_argument('--temperature', default='21.5', help='degrees Celsius')
    parser.add_argument('--pressure', default='101340', help='hundredths of hPa')
    parser.add_argument('--humidity', default='4550', help='hundredths of a percent')
    parser.add_argument('--dewpoint', default='9.8', help='degrees Celsius')
    parser.add_argument('--offsets', default='0,0,0', help='pressure,temperature,humidity offsets in tenths')
    parser.add_argument('--mount-flags', default='0,0', help='send meteo to mount, send GPS to mount')
    parser.add_argument('--utc', default='123519', help='hhmmss')
    parser.add_argument('--latitude', default='4807.038,N')
    parser.add_argument('--longitude', default='01131.000,E')
    parser.add_argument('--altitude', default='545.4', help='metres')
    parser.add_argument('--satellites-used', default='08')
    parser.add_argument('--fix', default='3', help='GSA fix type')
    parser.add_argument('--satellites', default='01:40:083:46,02:17:308:41,12:07:344:39,14:22:228:45,15:12:110:30,17:55:050:42,22:33:270:38',
                        help='id:elevation:azimuth:snr,...')
    return parser.parse_args()


def sentences(args, offsets):
    meteo, gps = args.mount_flags.split(',')
    satellites = [s.split(':') for s in args.satellites.split(',')]
    messages = (len(satellites) + SATELLITES_PER_MESSAGE - 1) // SATELLITES_PER_MESSAGE
    result = [
        startup(args),
        sentence('PXDR,P,%s,P,0,C,%s,C,1,H,%s,P,2,C,%s,C,3,%s' % (args.pressure, args.temperature, args.humidity, args.dewpoint, args.firmware)),
        sentence('PCAL,P,%s,T,%s,H,%s,M,%s,G,%s' % (offsets['PRESSURE'], offsets['TEMPERATURE'], offsets['HUMIDITY'], meteo, gps)),
        sentence('GPGGA,%s,%s,%s,1,%s,0.9,%s,M,46.9,M,,' % (args.utc, args.latitude, args.longitude, args.satellites_used, args.altitude)),
        sentence('GPGSA,A,%s,04,05,,09,12,,,24,,,,,2.5,1.3,2.1' % args.fix),
    ]
    for number in range(messages):
        block = satellites[number * SATELLITES_PER_MESSAGE:(number + 1) * SATELLITES_PER_MESSAGE]
        fields = ','.join(','.join(s) for s in block)
        result.append(sentence('GPGSV,%d,%d,%02d,%s' % (messages, number + 1, len(satellites), fields)))
    return result


def startup(args):
    return sentence('GMS,Norvetor Device start up - %s' % args.type)


def apply(command, offsets):
    """Applies a calibration command to the offsets; returns True for GET_DEVICE_TYPE."""
    match = re.match(r'@SET_(PRESSURE|TEMPERATURE|HUMIDITY)_CALIBRATION\*([-0-9.,]+)#', command)
    if match:
        value = float(match.group(2).replace(',', '.'))
        offsets[match.group(1)] = '%g' % value
    elif command == '@RESET_CALIBRATION#':
        offsets.update(PRESSURE='0', TEMPERATURE='0', HUMIDITY='0')
    return command == '@GET_DEVICE_TYPE#'


def main():
    args = arguments()
    offsets = dict(zip(('PRESSURE', 'TEMPERATURE', 'HUMIDITY'), args.offsets.split(',')))
    master, slave = os.openpty()
    tty.setraw(slave)
    os.set_blocking(master, False)
    link = '/dev/ttyUSB%d' % args.port
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print('box %s on %s' % (args.type, link), flush=True)

    def send(texts):
        # Keeps what waits unread fresh: a reader that opens the port gets recent sentences.
        waiting = struct.unpack('i', fcntl.ioctl(slave, termios.FIONREAD, b'\0\0\0\0'))[0]
        if waiting > 2048:
            termios.tcflush(slave, termios.TCIFLUSH)
        try:
            os.write(master, ''.join(texts).encode('ascii'))
        except BlockingIOError:
            pass

    try:
        received = ''
        next_send = 0.0
        while True:
            if time.monotonic() >= next_send:
                send(sentences(args, offsets))
                next_send = time.monotonic() + 1.0
            ready, _, _ = select.select([master], [], [], max(0.0, next_send - time.monotonic()))
            if ready:
                received += os.read(master, 1024).decode('ascii', 'replace')
                for command in re.findall(r'@[^@#]*#', received):
                    print(command, flush=True)
                    if apply(command, offsets):
                        send([startup(args)])
                received = received[received.rfind('#') + 1:]
    finally:
        os.remove(link)


if __name__ == '__main__':
    main()
