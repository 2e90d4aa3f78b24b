/*
 * Checks the client's binary protocol from both sides. Message.ToBytes and InStream produce
 * big-endian frames: a 4-byte total length, a 2-byte message id, then the body.
 * MessageHandler.parseMessage reads such a frame from an OutStream, picks the message type by its
 * id and passes the decoded object to the matching callback, which RecordingHandler captures. The
 * remaining tests pin InStream's size limit, the string length limits, and how OutStream behaves
 * when a read runs past the end.
 */
using System;
using GameProtocolClient;
using SteamDWDLL;
using Xunit;

namespace Game.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Builds a frame by hand, for message ids that the tests only ever receive; body writes
        /// the fields in the order the decoder reads them.
        /// </summary>
        internal static byte[] Frame(short id, Action<InStream> body)
        {
            InStream s = new InStream();
            // Placeholder for the length, which is only known once the body is written.
            s.WriteInt(0);
            s.WriteShort(id);
            body(s);
            // Overwrites the placeholder at offset 0 with the final size, so the length counts its
            // own 4 bytes and the id, as the 29 in the next test does.
            s.WriteInt(0, s.GetSize());
            return s.GetByteStream();
        }

        [Fact]
        public void MessageToBytesWritesHeaderAndBigEndianBody()
        {
            CS_QuickLogin login = new CS_QuickLogin { useInfoId = "u1", deviceId = "dé", version = 0x0102030405060708L, packagename = "", role = 7 };
            byte[] bytes = new Message(login).ToBytes();
            // Total 29 = 6 header + 4 for "u1" + 5 for "dé" (the é is two UTF-8 bytes, and the
            // prefix counts bytes, not chars) + 8 for the long + 2 for the empty string + 4 for
            // role.
            byte[] expected = {
                0, 0, 0, 29, 0x0C, 0x05,
                0, 2, (byte)'u', (byte)'1',
                0, 3, (byte)'d', 0xC3, 0xA9,
                1, 2, 3, 4, 5, 6, 7, 8,
                0, 0,
                0, 0, 0, 7 };
            Assert.Equal(expected, bytes);
        }

        [Fact]
        public void ParseMessageDecodesLoginInfoBlockAndReachesCallback()
        {
            byte[] frame = Frame(VALBEZA.Protocol.SC_QUICKLOGIN, s =>
            {
                s.WriteInt(0);
                s.WriteSByte(1);
                s.WriteString("res/");
                s.WriteString("127.0.0.1");
                s.WriteInt(26000);
                // A short count comes before the array, and each element's fields follow in order;
                // the earlier int, sbyte and "res/" are written only so the decoder reaches host
                // at the right offset.
                s.WriteShort(2);
                foreach (string name in new[] { "map", "card" })
                {
                    s.WriteString(name);
                    s.WriteInt(1);
                    s.WriteString("cfg_" + name);
                    s.WriteInt(3);
                }
            });
            RecordingHandler handler = new RecordingHandler();
            handler.parseMessage(null, new OutStream(frame));
            Assert.Single(handler.Calls);
            Assert.Equal("onSC_QuickLogin", handler.Calls[0].Key);
            SC_QuickLogin msg = (SC_QuickLogin)handler.Calls[0].Value;
            Assert.Equal("127.0.0.1", msg.info.host);
            Assert.Equal(26000, msg.info.port);
            Assert.Equal(new[] { "map", "card" }, Array.ConvertAll(msg.info.reslist, r => r.name));
            Assert.Equal("cfg_card", msg.info.reslist[1].configide);
            Assert.Equal(3, msg.info.reslist[1].ver);
        }

        [Fact]
        public void ParseMessageDecodesPlayerAndCardArrays()
        {
            byte[] frame = Frame(VALBEZA.Protocol.SC_NOTIFYGAMESTARTINFO, s =>
            {
                s.WriteInt(5); s.WriteInt(30);
                // One player entry follows; its sixth int is left at 0, and the test checks only
                // name and cardnum from it.
                s.WriteShort(1);
                s.WriteInt(11); s.WriteString("张飞"); s.WriteInt(0); s.WriteInt(1); s.WriteInt(2); s.WriteInt(3); s.WriteInt(4); s.WriteInt(0);
                s.WriteShort(3); s.WriteInt(10001); s.WriteInt(10002); s.WriteInt(10012);
            });
            RecordingHandler handler = new RecordingHandler();
            handler.parseMessage(null, new OutStream(frame));
            SC_NotifyGameStartInfo msg = (SC_NotifyGameStartInfo)handler.Calls[0].Value;
            Assert.Equal("onSC_NotifyGameStartInfo", handler.Calls[0].Key);
            Assert.Equal("张飞", msg.playerCardlist[0].name);
            Assert.Equal(4, msg.playerCardlist[0].cardnum);
            Assert.Equal(new[] { 10001, 10002, 10012 }, msg.selfcard);
        }

        [Fact]
        public void FrameWithUnknownIdReachesNoCallback()
        {
            RecordingHandler handler = new RecordingHandler();
            // An unknown id neither throws nor reaches any override, so an empty Calls list is the
            // whole result.
            handler.parseMessage(null, new OutStream(Frame(9999, s => s.WriteInt(1))));
            Assert.Empty(handler.Calls);
        }

        [Fact]
        public void InStreamGrowsAndStopsAtItsLimit()
        {
            InStream s = new InStream();
            // 15999 ints take 63996 bytes, which forces the buffer to grow many times while
            // staying under the limit.
            for (int i = 0; i < 15999; i++) s.WriteInt(i);
            Assert.Equal(63996, s.GetSize());
            // Eight more bytes would pass the limit, so the write throws and writes nothing, which
            // is why the size is still 63996 after it.
            Assert.Throws<OutOfBoundException>(() => s.WriteLong(1));
            Assert.Equal(63996, s.GetSize());
            OutStream back = new OutStream(s.GetByteStream());
            back.ReadInt();
            Assert.Equal(1, back.ReadInt());
            // Skips values 2 through 15997, so the next read must return the last int written,
            // proving that growth kept every byte in order.
            for (int i = 2; i < 15998; i++) back.ReadInt();
            Assert.Equal(15998, back.ReadInt());
        }

        [Fact]
        public void StringLengthLimitsOnWriteAndRead()
        {
            // 2000 such chars encode to 6000 UTF-8 bytes and are rejected, while 4096 one-byte
            // chars pass, so the limit applies to encoded bytes.
            Assert.Throws<InvalidStringException>(() => new InStream().WriteString(new string('字', 2000)));
            new InStream().WriteString(new string('a', 4096));
            InStream s = new InStream();
            s.WriteShort(4097);
            // A declared length of 4097 is rejected before any body bytes are read, so the error
            // is InvalidStringException rather than OutOfBoundException.
            Assert.Throws<InvalidStringException>(() => new OutStream(s.GetByteStream()).ReadString());
            InStream empty = new InStream();
            // null is written as an empty string and reads back as "".
            empty.WriteString(null);
            Assert.Equal("", new OutStream(empty.GetByteStream()).ReadString());
        }

        [Fact]
        public void ReadPastEndThrowsAndKeepsPosition()
        {
            OutStream s = new OutStream(new byte[] { 0, 1, 2 });
            // An int needs 4 bytes but only 3 exist; the failed read leaves the position at 0, so
            // the next ReadShort returns 0x0001.
            Assert.Throws<OutOfBoundException>(() => s.ReadInt());
            Assert.Equal(1, s.ReadShort());
            // One byte remains, so the short read fails without consuming it, and ReadByte then
            // returns it.
            Assert.Throws<OutOfBoundException>(() => s.ReadShort());
            Assert.Equal(2, s.ReadByte());
            Assert.Equal(0, s.getRemain());
        }
    }
}
