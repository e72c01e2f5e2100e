/*
 * Checks whether one serial port has the expected device on it. FindDevice sets up a port through
 * the parent connector, names it, and passes what the port sends to TestIsNorvetorDevice.
 * GetCalibrationData opens the port, waits one second and reads what the device sent unprompted.
 * TestIsNorvetorDevice looks in that text for the application name or manufacturer string from
 * assembly info. On a match it reports the port back to the parent, so the parent learns the
 * result only through FoundDevice. Failed reads are logged, and the port is closed and disposed in
 * every case.
 */
using Norvetor.Common.LoggerUtility;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;

namespace Norvetor.Common.Device.Serial
{
    /// <summary>
    /// 指定されたCOMポートからNorvetor教材デバイスが
    /// 存在するか検索する非同期タスクです。
    /// 実際にはデバイスからキャリブレーションデータを取得し、
    /// その内容からデバイスかを判定します。
    /// </summary>
    internal class SerialSearchTask
    {
        /// <summary>
        /// Set only by the constructor; it names the port to open and the port reported to the
        /// parent.
        /// </summary>
        internal string PortName { get; private set; }

        // Norvetorデバイスが返すキャリブレーションデータに
        // 含まれるテキスト群
        private List<string> norvetorDeviceIdentifiers;

        /// <summary>
        /// 親オブジェクトへの参照
        /// </summary>
        private SerialPortConnector Parent { get; set; }

        /// <summary>
        /// SerialSearchTaskクラスのコンストラクター。
        /// </summary>
        /// <param name="portName">処理対象のポート名</param>
        /// <param name="parent">親オブジェクト</param>
        internal SerialSearchTask(string portName, SerialPortConnector parent)
        {
            PortName = portName;

            // Norvetorデバイスが返すキャリブレーションデータに
            // 含まれるテキスト群
            norvetorDeviceIdentifiers = new List<string>
            {
                AssemblyInfo.GetApplicationName(),
                AssemblyInfo.GetManufacturer()
            };

            Parent = parent;
        }

        /// <summary>
        /// イベント用のコールバック関数です。
        /// </summary>
        internal void FindDevice()
        {
            // A fresh port object is built on every call, so repeated searches never reuse a port
            // that an earlier attempt closed and disposed.
            var port = new SerialPort();

            SerialPortConnector.InitializePort(ref port);

            // Assigned after InitializePort, which takes the port by ref, so the name lands on
            // whatever instance that call leaves in the variable.
            port.PortName = PortName;

            LogDebug(string.Format(LogMessages.FindingOnPort, port.PortName));

            // The bool result is discarded here; success reaches the parent only as the
            // FoundDevice call inside the test.
            TestIsNorvetorDevice(GetCalibrationData(ref port));
        }

        /// <summary>
        /// キャリブレーションデータを取得します。
        /// </summary>
        /// <param name="port">情報を参照するポート</param>
        /// <returns>情報が取得できればキャリブレーションデータ、できなければstring.Empty</returns>
        private string GetCalibrationData(ref SerialPort port)
        {
            try
            {
                port.Open();
                // Nothing is written to the device, so the one-second pause is the only time it
                // gets to send. ReadExisting returns just what is buffered by then, without
                // waiting for more.
                Thread.Sleep(1000);
                var receive = port.ReadExisting();
                LogDebug(string.Format(LogMessages.SearchReceiveData, PortName, receive));

                return receive;
            }
            catch (System.TimeoutException)
            {
                LogDebug(string.Format(LogMessages.SearchReplyTimeout, PortName));
            }
            catch (ThreadAbortException)
            {
                // スレッド中断のための例外処理
            }
            catch (Exception)
            {
                LogDebug(string.Format(LogMessages.SearchErrorReceivingData, PortName));
            }
            finally
            {
                // The finally block also runs after the return on success, so the port is released
                // on every path.
                SerialPortConnector.CloseAndDisposePort(ref port);
            }

            return string.Empty;
        }

        /// <summary>
        /// 指定されたメッセージを通信カテゴリのデバッグログとして出力します
        /// </summary>
        /// <param name="message">ログに出力されるメッセージ</param>
        private void LogDebug(string message)
        {
            Logger.LogDebug(message, LogCategory.Communication);
        }

        /// <summary>
        /// 指定されたデータがNorvetorデバイスが返すキャリブレーションデータかを
        /// テストする。
        /// </summary>
        /// <param name="data">テストする文字列データ</param>
        /// <returns>Norvetorデバイスであればtrue、そうでなければfalse</returns>
        private bool TestIsNorvetorDevice(string data)
        {
            // One identifier is enough. A reply that holds the manufacturer string but not the
            // application name still counts, because Contains matches any substring.
            if (norvetorDeviceIdentifiers.Any(i => data.Contains(i)))
            {
                LogDebug(string.Format(LogMessages.FoundDeviceOnPort, PortName));

                // 親オブジェクトにデバイスを発見したことを通知する
                Parent.FoundDevice(PortName);
                return true;
            }

            return false;
        }
    }
}
