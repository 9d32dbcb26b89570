/*
 * Runs the pac8026W calls on one slot per test: it initializes the slot, writes to it, and then
 * checks what the read calls return. The digital, analog and register tests rely on a value
 * written to a slot still being there when the same slot is read. The register test also shows
 * that Init clears that value. The version, date and Arr2Str tests use no slot.
 */
using System;
using System.Text;
using pac8026WNet;
using Xunit;

namespace pac8026WNet.Tests
{
    // One class, so that xunit runs these one at a time on the stand-in's shared cards;
    // each test still keeps to a slot of its own.
    public class pac8026WTests
    {
        [Fact]
        public void LibVersionAndDate()
        {
            Assert.Equal(0x0100, pac8026W.LibVersion());
            // A three-letter month, a space-padded day and a four-digit year fill 11 characters,
            // and the 21 trailing NULs pad the string to 32.
            Assert.Matches(@"^[A-Z][a-z]{2} [ \d]\d \d{4}\0{21}$", pac8026W.LibDate());
        }

        [Fact]
        public void InitAndFirmwareVersion()
        {
            Assert.Equal(0, pac8026W.Init(0));
            Assert.Equal(0x0200, pac8026W.FirmwareVersion(0));
            // Init rejects slot 8 with a nonzero code.
            Assert.NotEqual(0, pac8026W.Init(8));
        }

        [Fact]
        public void DigitalOutReadsBackOnDigitalIn()
        {
            pac8026W.Init(1);
            pac8026W.WriteDO(1, 5);
            pac8026W.WriteDOBit(1, 1, 1);
            pac8026W.WriteDOBit(1, 0, 0);
            short di = 0, dout = 0;
            byte[] diBits = new byte[3], doBits = new byte[3];

            // 5 is binary 101. Setting bit 1 gives 111 (7), and clearing bit 0 then gives 110 (6),
            // which both DI and DO report. Each bit array lists bit 0 first.
            Assert.Equal(0, pac8026W.ReadDIO(1, ref di, ref dout, diBits, doBits));
            Assert.Equal(6, di);
            Assert.Equal(6, dout);
            Assert.Equal(new byte[] { 0, 1, 1 }, diBits);
            Assert.Equal(new byte[] { 0, 1, 1 }, doBits);
        }

        [Fact]
        public void AnalogOutReadback()
        {
            pac8026W.Init(2);
            float volts = 0;
            short hex = 0;
            Assert.Equal(0, pac8026W.WriteAO(2, 0, 0, 2.5f));
            Assert.Equal(0, pac8026W.AOReadback(2, 0, ref volts));
            Assert.Equal(0, pac8026W.AOHexReadback(2, 0, ref hex));
            Assert.Equal(2.5f, volts);
            Assert.Equal(8192, hex);

            // The third argument is 1 here but 0 in the first write, and the scale differs with
            // it: 8192 read as 2.5 V there, while -16384 reads as -2.5 V here.
            Assert.Equal(0, pac8026W.WriteAOHex(2, 1, 1, -16384));
            Assert.Equal(0, pac8026W.AOReadback(2, 1, ref volts));
            Assert.Equal(0, pac8026W.AOHexReadback(2, 1, ref hex));
            // The comparison allows three decimal places, so a small rounding error in the
            // conversion still passes.
            Assert.Equal(-2.5f, volts, 3);
            Assert.Equal(-16384, hex);
            // WriteAO rejects channel 2.
            Assert.NotEqual(0, pac8026W.WriteAO(2, 2, 0, 1f));

            ushort gain = 0;
            // Offset starts at 1, so reading back 0 shows that the call wrote it.
            short offset = 1;
            pac8026W.ReadAO_GainOffset(2, 1, 1, ref gain, ref offset);
            Assert.Equal(32768, gain);
            Assert.Equal(0, offset);
        }

        [Fact]
        public void AnalogInReadsTheWiredOutputClippedToItsRange()
        {
            pac8026W.Init(4);
            // On slot 4, AI channel 1 reads back what AO channel 1 was set to.
            pac8026W.WriteAO(4, 1, 0, 2f);
            float volts = 0;
            short hex = 0;
            Assert.Equal(0, pac8026W.ReadAI(4, 1, 0, ref volts));
            Assert.Equal(0, pac8026W.ReadAIHex(4, 1, 0, ref hex));
            Assert.Equal(2f, volts);
            Assert.Equal(6553, hex);

            // With gain code 3 the 2 V input is beyond the range, so it reads as 1.25 V and
            // full-scale hex 32767.
            Assert.Equal(0, pac8026W.ReadAI(4, 1, 3, ref volts));
            Assert.Equal(0, pac8026W.ReadAIHex(4, 1, 3, ref hex));
            Assert.Equal(1.25f, volts);
            Assert.Equal(32767, hex);

            Assert.Equal(0, pac8026W.ReadAI(4, 2, 0, ref volts));
            Assert.Equal(0f, volts);
            // Channel 16 and gain code 4 are rejected, while channel 15 and gain code 3 are
            // accepted below.
            Assert.NotEqual(0, pac8026W.ReadAI(4, 16, 0, ref volts));
            Assert.NotEqual(0, pac8026W.ReadAIHex(4, 0, 4, ref hex));

            ushort gain = 0;
            short offset = 1;
            Assert.Equal(0, pac8026W.ReadAIGainOffset(4, 15, 3, ref gain, ref offset));
            Assert.Equal(32768, gain);
            Assert.Equal(0, offset);
        }

        [Fact]
        public void RegisterOutAndIn()
        {
            pac8026W.Init(3);
            pac8026W.outp(3, 0x10, 0xA5);
            Assert.Equal(0xA5, pac8026W.inp(3, 0x10));
            // Running Init again resets the register to 0.
            pac8026W.Init(3);
            Assert.Equal(0, pac8026W.inp(3, 0x10));
        }

        [Fact]
        public void Arr2StrReadsUtf16()
        {
            Assert.Equal("i8026W", pac8026W.Arr2Str(Encoding.Unicode.GetBytes("i8026W")));
            // The bytes 0x69, 0 decode to 'i', and the leftover 0x38 becomes U+FFFD.
            Assert.Equal("i\uFFFD", pac8026W.Arr2Str(new byte[] { 0x69, 0, 0x38 }));
        }
    }
}
