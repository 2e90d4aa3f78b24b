/*
 * Keeps connection settings and the last socket error as statics, and wraps one ClientSocket in a
 * lazily created LoginService singleton. The socket reads host, port and ipType when the singleton
 * is created. StartService connects and registers the service as the receiver of frames, and
 * AnalySisData hands each frame to SanGuoManager.netCallback. StopSocket closes the socket and
 * drops the singleton so the next CurrentService starts fresh.
 */
using System;
using VALBEZA;
using SteamDWDLL;
using UnityEngine;

/***
 * 网络服务类
 * **/
public class NetService
{
    public static string host;
    public static int port;
    public static System.Net.Sockets.AddressFamily ipType;
    /// <summary>
    /// Written by ClientSocket on connect, receive and send failures, and read and cleared by
    /// NetMgr.Run, which acts on its exact text.
    /// </summary>
    public static string SocketError = string.Empty;

    /// <summary>
    /// 登录网络服务类
    /// </summary>
    public class LoginService : NetService, VALBEZA.IAnalysisData
    {
        private static LoginService _loginSer;
        private ClientSocket LoginSocket;

        /***
  * 登陆网络服务类构造方法
  * */
        public LoginService()
        {
            if (LoginSocket == null)
            {
                LoginSocket = new ClientSocket(host, port, ipType);
            }
        }

        /***
         * 获取网络服务类实例
         * @return 网络服务类实例
         * **/
        public static LoginService CurrentService()
        {
            if (_loginSer == null)
            {
                _loginSer = new LoginService();
            }
            return _loginSer;
        }


        /***
* 开启Socket服务
* **/
        public void StartService()
        {
            // Marks the socket as not listening before connecting; ConnectToServer sets listening
            // again only after the connection and stream exist.
            LoginSocket.Stop = true;
            LoginSocket.IANA = this;
            LoginSocket.ConnectToServer();
        }

        public bool GetServiceState()
        {
            return LoginSocket.IsConnectionSuccessful;
        }

        public void SetServiceStateFalse()
        {
            LoginSocket.IsConnectionSuccessful = false;
        }

        /***
         * 关闭Socket服务
         * **/
        public void StopSocket()
        {
            // Stop comes first, then DownConnect, which joins the listen thread. Clearing both
            // references afterwards makes the next CurrentService build a new ClientSocket with
            // the current settings.
            LoginSocket.Stop = true;
            LoginSocket.DownConnect();
            LoginSocket = null;
            _loginSer = null;
        }

        /// <summary>
        /// 解析登录数据
        /// </summary>
        /// <param name="data">数据</param>
        public void AnalySisData(byte[] data)
        {
            try
            {
                SteamDWDLL.OutStream _stream = new SteamDWDLL.OutStream(data);
                SanGuoManager.netCallback.ParseMessage(null, _stream);

                // Bytes left after parsing a frame are only logged; they are not carried over to
                // the next frame.
                if (_stream.getRemain() > 0)
                {
                    tools.DebugLog("parse data error,remains: " + _stream.getRemain());
                }
            }
            catch (Exception e)
            {
                OutStream _stream = new OutStream(data);
                tools.DebugLog("parse login data errer: " + e.Message);
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送数据</param>
        public void SendCmd(byte[] data)
        {
            LoginSocket.Send(data);
        }

        public void SendCmd(SteamDWDLL.Message msg)
        {
            SendCmd(msg.ToBytes());
        }

    }

    public class tools
    {
        private const bool dbgEnabled = true;

        public static void DebugLog(string text)
        {
            Debug.Log("log:" + text);
        }
    }
}
