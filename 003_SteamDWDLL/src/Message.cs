/*
 * Frames an IWriteMessage into bytes: a 6-byte header with a length and the protocol, followed by
 * the message body.
 */
namespace SteamDWDLL
{
    public class Message
    {
        short protocol;
        IWriteMessage message;

        public Message(IWriteMessage message)
        {
            this.protocol = message.getProtocol();
            this.message = message;
        }

        public byte[] ToBytes()
        {
            InStream buffer = new InStream();

            // 内网兼容协议
            buffer.WriteShort(0); // reserve
            // Two zero shorts reserve four bytes that are later overwritten with the total length.
            buffer.WriteShort(0);
            buffer.WriteShort(protocol);

            message.write(buffer);
            // The size is taken after the body is written and includes the 6-byte header; a
            // 10-byte body gives 16, and this is written as a big-endian int over the reserved
            // bytes.
            int length = buffer.GetSize();
            // 覆盖上包体长度
            buffer.WriteInt(0, length);


            return buffer.GetByteStream();
        }
    }
}
