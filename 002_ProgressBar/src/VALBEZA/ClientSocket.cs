/*
 * Connects a TcpClient to a fixed IP endpoint and reads from it on a background thread, splitting
 * the byte stream into length-prefixed frames. ConnectToServer opens the connection, starts
 * Listening and notifies NetMgr. Listening alternates ReceiveData, which appends raw bytes to
 * receiveBufferPool, and GetBytePackage, which cuts out complete frames for the IANA delegate.
 * Failures surface only as text in NetService.SocketError.
 */
using SteamDWDLL;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace VALBEZA
{
    public class ClientSocket
    {
        public delegate void AnalysisData(byte[] data);

        private TcpClient tcpClient;
        public IPEndPoint endPoint;
        private NetworkStream NetStream;

        private Thread ListenThread;
        private bool isListening;
        public bool IsConnectionSuccessful;
        private string socketexception;
        public string connectip;
        public int connectport;
        public AddressFamily connecttype;
        private AnalysisData ana;
        private IAnalysisData _iana;
        /// <summary>
        /// Filled by ReceiveData and drained by GetBytePackage, both called in turn from Listening,
        /// so bytes of a partial frame stay here until later reads complete it.
        /// </summary>
        private __Buffer receiveBufferPool = new __Buffer();
        public INetWorkSocketException NetWorkException;

        public ClientSocket(string ip, int port, AddressFamily ipType)
        {
            try
            {
                this.connectip = ip;
                this.connectport = port;
                this.connecttype = ipType;
                // IPAddress.Parse accepts only a literal address; a host name throws and leaves
                // endPoint null, so ConnectToServer later fails and records the error.
                this.endPoint = new IPEndPoint(IPAddress.Parse(ip), port);
            }
            catch (Exception ex)
            {
                global::NetService.tools.DebugLog("Socket error" + ex.Message);
                if (NetWorkException != null)
                    NetWorkException.OnIPParseException(ex.Message);
            }
        }

        /// <summary>
        /// Stop is the inverse of isListening; setting it true ends the Listening loop after its
        /// current pass.
        /// </summary>
        public bool Stop
        {
            get
            {
                return !this.isListening;
            }
            set
            {
                this.isListening = !value;
            }
        }

        public IAnalysisData IANA
        {
            get
            {
                return this._iana;
            }
            set
            {
                this._iana = value;
                // The delegate follows each assignment, so incoming frames go to the latest handler.
                this.ana = new AnalysisData(value.AnalySisData);
            }
        }


        public void ConnectToServer()
        {
            try
            {

                this.tcpClient = new TcpClient(this.connecttype);
                this.tcpClient.Connect(this.endPoint);

                this.NetStream = this.tcpClient.GetStream();
                // isListening is set before the thread starts, so the thread's while loop does not
                // exit at once.
                this.isListening = true;
                this.ListenThread = new Thread(new ThreadStart(this.Listening));
                this.ListenThread.Start();

                this.IsConnectionSuccessful = true;
                global::NetService.tools.DebugLog("Connect Server Successed!");
                SanGuoManager.instance.netMgr.ConnectSuccess();
            }
            catch (Exception ex)
            {
                this.IsConnectionSuccessful = false;
                // Releases the socket of the failed attempt.
                this.DownConnect();
                global::NetService.SocketError = ex.Message;
                global::NetService.tools.DebugLog("与服务器连接失败，原因:" + ex.Message);
            }
        }

        public void DownConnect()
        {
            if (this.tcpClient != null)
            {
                this.isListening = false;
                if (this.NetStream != null)
                {
                    this.NetStream.Close();
                }
                if (this.tcpClient != null)
                {
                    this.tcpClient.Close();
                }
                if (this.ListenThread != null)
                {
                    // isListening is cleared and the stream closed first, so the blocked Read fails,
                    // the listen loop ends and Join can return instead of waiting for more data.
                    this.ListenThread.Join();
                }
            }
        }

        private void Listening()
        {
            while (this.isListening)
            {
                try
                {
                    this.ReceiveData(this.NetStream, 512);
                    // Data read while stopping is left unparsed, so no frame is dispatched after
                    // DownConnect clears isListening.
                    if (this.isListening)
                    {
                        this.GetBytePackage(this.receiveBufferPool);
                    }
                }

                catch (Exception ex)
                {
                    global::NetService.tools.DebugLog("Socket receive data failure, Reason:" + ex.Message);
                    // Errors raised after stopping, such as the read aborted when DownConnect
                    // closes the stream, are logged but not stored in SocketError.
                    if (this.isListening)
                    {
                        global::NetService.SocketError = ex.Message;
                        if (ex.Message == "Read failure")
                        {
                            // A zero-byte read, meaning the remote side closed, arrives as Read
                            // failure and stops the loop; other exceptions leave it running and
                            // retry the read.
                            this.Stop = true;
                        }
                        else if (ex.Message == "Array index is out of range.")
                        {

                        }
                    }
                }
            }
        }

        public void Send(byte[] data)
        {
            try
            {
                this.NetStream.Write(data, 0, data.Length);
                this.NetStream.Flush();
            }
            catch (Exception ex)
            {
                // Send failures only set SocketError; the caller gets no exception and no return
                // value.
                global::NetService.SocketError = ex.Message;
                global::NetService.tools.DebugLog("发送数据发生异常" + ex.Message);
            }
        }

        public void GetBytePackage(__Buffer buffer)
        {
            // Each frame starts with a 4-byte big-endian length that counts the whole frame,
            // header included. ReadInt only peeks, so RemoveBytes copies the header too: bytes 00
            // 00 00 0A yield a 10-byte frame of 4 header and 6 body bytes.
            while (buffer.GetLength() >= 4)
            {
                int length = buffer.ReadInt();

                // A length below 4 cannot cover its own header, so the stream is treated as
                // corrupt and listening stops.
                if (length < 4)
                {
                    global::NetService.tools.DebugLog("Socket receive data failure, invalid package length:" + length);
                    global::NetService.SocketError = "Read failure";
                    this.Stop = true;
                    break;
                }

                if (length > buffer.GetLength())
                {
                    break;
                }

                byte[] bytes = new byte[length];

                buffer.RemoveBytes(bytes, length);

                this.ana(bytes);
            }
        }

        public void ReceiveData(NetworkStream stream, int BufferSize)
        {
            if (stream.CanRead)
            {
                do
                {
                    byte[] bytes = new byte[BufferSize];
                    // Read blocks until data arrives or the stream closes. Each chunk is at most
                    // BufferSize bytes, and the loop keeps reading while more data is already
                    // available.
                    int length = stream.Read(bytes, 0, BufferSize);
                    if (length > 0)
                    {
                        this.receiveBufferPool.Write(bytes, length);
                    }
                    else
                    {
                        throw new Exception("Read failure");
                    }
                }
                while (stream.DataAvailable);

            }
        }
    }
}
