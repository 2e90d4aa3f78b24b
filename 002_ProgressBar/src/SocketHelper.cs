/*
 * Keeps one shared TCP client socket for the program. The constructor connects to the login
 * address on port 22000 and waits at most 5 seconds; if the wait succeeds it starts a background
 * thread that reads incoming data and logs it. SendMessage writes to the same socket with its own
 * 5-second wait. Closed shuts the socket and clears the field, after which SendMessage only logs
 * and returns. The byte helpers pack shorts big-endian, and send builds a length-prefixed UTF-8
 * frame.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class SocketHelper
{
    private Socket socket;
    /// <summary>
    /// Created by the static field initializer, so the blocking connect runs once, during type
    /// initialization, and the first use of the class can stall for up to 5 seconds.
    /// </summary>
    private static SocketHelper socketHelper = new SocketHelper();

    /// <summary>
    /// 链接ip地址
    /// </summary>
    private SocketHelper()
    {
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        IPAddress ip = IPAddress.Parse(new DataNet().loginIP);
        IPEndPoint ipEndPoint = new IPEndPoint(ip, 22000);
        //异步连接, 连接成功调用connectCallback方法
        IAsyncResult result = socket.BeginConnect(ipEndPoint, new AsyncCallback(ConnectCallback), socket);
        // Blocks the caller up to 5000 ms; on timeout the socket is closed and cleared, so later
        // sends only log.
        bool success = result.AsyncWaitHandle.WaitOne(5000, true);
        if (!success)
        { 
            //超时
            Closed();
            Debug.Log("connect Time Out");
        }
        else
        {
            Thread th = new Thread(ReceiveSorket);
            th.IsBackground = true;
            th.Start();
        }
    }
    public static SocketHelper GetInstance()
    {

        return socketHelper;
    }

    private void ConnectCallback(IAsyncResult asyncConnect)
    {
        Debug.Log("connect success");
    }

    /// <summary>
    /// Loops on blocking reads of up to 4096 bytes; a zero-byte read, a lost connection or any
    /// exception closes the socket and ends the thread. Only the first 12 bytes of each buffer are
    /// logged.
    /// </summary>
    private void ReceiveSorket()
    {
        // Kept for this thread: Closed on the main thread nulls the field while Receive still blocks.
        Socket socket = this.socket;
        while (true)
        {
            //服务器处于连接状态
            if (!socket.Connected)
            {
                Debug.Log("Failed to clientSocket server.");
                socket.Close();
                break;
            }
            try
            {
                byte[] buff = new byte[1024 * 4]; 
                int count = socket.Receive(buff); //将接收到的字节数储存到count中  
                if (count <= 0)
                {
                    socket.Close();
                    break;
                }
                for (int i = 0; i < 12; i++) {
                    Debug.Log(" bytes " + (buff[i]));
                }
               
            }
            catch (Exception e)
            {
                Debug.Log("Failed to clientSocket error." + e);
                socket.Close();
                break;
            }
        }
    }
    
    /// <summary>
    /// Shuts down both directions only when connected, otherwise just closes; the field is nulled
    /// in every case, so a second call does nothing.
    /// </summary>
    public void Closed()
    {

        if (socket != null && socket.Connected)
        {
            socket.Shutdown(SocketShutdown.Both);
            socket.Close();
        }
        else if (socket != null) //未连接(如连接超时)也要释放
        {
            socket.Close();
        }
        socket = null;
    }

    /// <summary>
    /// 发送字节
    /// </summary>
    /// <param name="msg"></param>
    public void SendMessage(byte[] msg)
    {

        if (socket == null)
        {
            Debug.Log("Failed to clientSocket error.");
            return;
        }
        if (!socket.Connected)
        {
            socket.Close();
            Debug.Log("socket.Close()");
            return;
        }
        try
        {
            //在指定的套接字尝试同步发送 buffer 
            IAsyncResult result = socket.BeginSend(msg, 0, msg.Length, SocketFlags.None, new AsyncCallback(SendCallback), socket);
            // Waits up to 5000 ms for the send; a timeout closes the socket, and exceptions are
            // logged and rethrown to the caller.
            bool success = result.AsyncWaitHandle.WaitOne(5000, true);
            if (!success)
            {
                socket.Close();
                Debug.Log("Failed to SendMessage server.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("send message error " + e);
            throw;
        } 
        
    }

    /**
 * 将short转换为byte[2] 大端格式
 */
    public byte[] short2Byte(short a)

    {

        byte[] b = new byte[2];

        b[0] = (byte)((a >> 8) & 0xff);//获取高8位

        b[1] = (byte)(a & 0xff);//获取低8位

        return b;

    }

    /// <summary>
    /// Frame layout, all big-endian: bytes 0-1 total frame length, 2-3 the value b, 4-5 the UTF-8
    /// byte count, then the text bytes. The length argument is overwritten with the computed size.
    /// For b = 1 and c = "ab": {0, 8, 0, 1, 0, 2, 97, 98}.
    /// </summary>
    public byte[] send(short length, short b, string c)
    {
        //转变为UTF-8
        byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(c);

        byte[] buffer = new byte[utf8Bytes.Length + 2 + 2+2];


        buffer[2] = (byte)((b >> 8) & 0xff);
        buffer[3] = (byte)((b) & 0xff);

        for (int i = 6; i < buffer.Length; i++)
        {
            buffer[i] = utf8Bytes[i - 6];
        }

        length = (short)buffer.Length;
        buffer[0] = (byte)((length >> 8) & 0xff);
        buffer[1] = (byte)((length) & 0xff);

        buffer[4] = (byte)(((short)utf8Bytes.Length >> 8) & 0xff);
        buffer[5] = (byte)(((short)utf8Bytes.Length) & 0xff);

        string ss = string.Empty;
        for (int i = 0; i < buffer.Length; i++)
        {
            ss = ss + buffer[i] + ",";
        }

        return buffer;
    }

    //byte[] 转换short  
    public short byte2Short(byte[] b)
    {
        // Inverse of short2Byte: {1, 2} gives 258, and {0xFF, 0xFF} gives -1 because the result is
        // a signed short.
        return (short)(((b[0] & 0xff) << 8) | (b[1] & 0xff)); //0xff表示取消高位 保留低八位
    }

    private void SendCallback(IAsyncResult asyncConnect)
    {
        Debug.Log("send success");
    }

    /// <summary>
    /// Serializes the message once and sends the same bytes both through this socket and through
    /// the login service.
    /// </summary>
    public void SendCmd(SteamDWDLL.IWriteMessage _buff)
    {
        var msg = new SteamDWDLL.Message(_buff);
        byte[] sendinfo = msg.ToBytes();
        SendMessage(sendinfo);

        NetService.LoginService.CurrentService().SendCmd(sendinfo);
    }
}
