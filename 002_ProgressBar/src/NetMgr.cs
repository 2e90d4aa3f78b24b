/*
 * Watches the shared socket error text and pumps queued network messages. Connect configures
 * NetService from SanGuoManager data and starts the socket. Each Run call either reacts once to a
 * known error string, or marks the link as up and invokes the registered queue-draining delegate.
 * Close stops the socket through the LoginService singleton.
 */
using UnityEngine;
using System.Net.Sockets;

public class NetMgr : MonoBehaviour
{

    public delegate void NetCallbakClear();
    public delegate void NetCallbakCheckParamQueue();
    public NetCallbakClear NetCallbakClearFun;
    public NetCallbakCheckParamQueue NetCallbakCheckParamQueueFun;


    private bool isConnect;

    public NetMgr()
    {
        
    }

    public void Init()
    {

    }

    public void Destroy()
    {
        Close();
    }

    public void Run(float _time)
    {
        // Read, write and connect failures also close the socket, while refused and unreachable
        // only log; in every branch the text is cleared after handling. While isConnect is false
        // and such an error is still set, every Run call returns early and the queue is not
        // drained.
        if(NetService.SocketError == "Write failure" || NetService.SocketError == "Read failure" || NetService.SocketError == "Connect failure")
        {
            if (!isConnect)
                return;
            isConnect = false;
            Close();
            NetService.SocketError = string.Empty;           
            return;
        }
        else if (NetService.SocketError == "Connection refused")
        {
            if (!isConnect)
                return;
            isConnect = false;
            Debug.Log(NetService.SocketError);
            NetService.SocketError = string.Empty;
            return;
        }
        else if (NetService.SocketError == "Network is unreachable")
        {
            if (!isConnect)
                return;
            isConnect = false;
            Debug.Log(NetService.SocketError);
            NetService.SocketError = string.Empty;
            return;
        }

        // Any other error text is ignored here: Run treats the link as up and drains the queue.
        isConnect = true;

        if (NetCallbakCheckParamQueueFun != null)
            NetCallbakCheckParamQueueFun();
    }

    public void ConnectSuccess()
    {
        Debug.Log("ConnectSuccess");
        SanGuoManager.cmd.game.SessionOpen();
    }

    /***
     * 关闭与服务端的连接
     * */
    public void Close()
    {
        isConnect = false;
        NetService.LoginService.CurrentService().StopSocket();
    }

    /***
     * 连接服务端
     * */
    public void Connect()
    {
        // Host and port must be set before CurrentService, because a new LoginService builds its
        // ClientSocket from them at construction.
        isConnect = true;
        NetService.host = SanGuoManager.instance.dataNet.loginIP;
        NetService.port = SanGuoManager.instance.dataNet.loginPort;
        NetService.ipType = AddressFamily.InterNetwork;

        NetService.LoginService.CurrentService().StartService();
    }

}
