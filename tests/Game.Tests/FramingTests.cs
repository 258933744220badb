/*
 * Checks how SocketToken cuts received bytes into frames. Each frame holds a 4-byte total length
 * that counts the 8-byte head, a 4-byte ticket, then the body. PushData appends bytes, Data holds
 * the current whole frame or null, and NextData moves to the next frame.
 */
using System;
using System.Linq;
using DrasaNia.Framework;
using Xunit;

namespace Game.Tests
{
    public class FramingTests
    {
        static byte[] Frame(int ticket, params byte[] body)
        {
            // The length counts the head, so a 2-byte body gives 10.
            return BitConverter.GetBytes(body.Length + 8).Concat(BitConverter.GetBytes(ticket)).Concat(body).ToArray();
        }

        static SocketToken Token(int size)
        {
            // No connection is given; only the handling of bytes is tested, with size as the
            // buffer length.
            return new SocketToken(null, size, true) { ReceivePoolIndex = 0 };
        }

        [Fact]
        public void TwoFramesInOneChunkComeOutOneByOne()
        {
            var token = Token(64);
            var chunk = Frame(1, 7, 8).Concat(Frame(2, 9)).ToArray();
            token.PushData(chunk, chunk.Length);

            Assert.Equal(Frame(1, 7, 8), token.Data);
            token.NextData();
            Assert.Equal(Frame(2, 9), token.Data);
            token.NextData();
            Assert.Null(token.Data);
        }

        [Fact]
        public void AFrameSplitAcrossChunksWaitsForItsRest()
        {
            var token = Token(64);
            var frame = Frame(3, 1, 2, 3, 4);
            // Six bytes stop inside the 8-byte head, so no frame is complete yet.
            token.PushData(frame.Take(6).ToArray(), 6);
            Assert.Null(token.Data);

            token.PushData(frame.Skip(6).ToArray(), frame.Length - 6);
            Assert.Equal(frame, token.Data);
        }

        [Fact]
        public void ALengthPastTheBufferDisconnects()
        {
            var token = Token(16);
            // A declared length of 1000 cannot fit the 16-byte buffer.
            var head = BitConverter.GetBytes(1000).Concat(BitConverter.GetBytes(0)).ToArray();
            token.PushData(head, head.Length);

            Assert.True(token.IsDisconnect);
            Assert.Null(token.Data);
        }
    }
}
