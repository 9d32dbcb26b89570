/*
 * Exposes a native library for an I/O module addressed by slot as static .NET methods. A private
 * nested class holds the P/Invoke declarations, and nearly every public method forwards its
 * arguments unchanged and returns the native result. LibDate is the exception: it fills a fixed
 * 32-byte buffer and decodes it as ASCII. Digital output, analog output and analog input calls
 * take a slot, usually a channel index, and for analog a gain code. Readings come back through ref
 * parameters or caller-supplied byte arrays, and no state is kept between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace pac8026WNet
{
    public class pac8026W
    {
        /// <summary>
        /// Each entry point is resolved by name from the same native library at its first call.
        /// Byte[] arguments are passed as pointers to the pinned managed buffers, and ref
        /// parameters as pointers the native code writes through.
        /// </summary>
        class NativeMethods
        {
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_GetLibVersion();

            /// <summary>
            /// No length is passed, so the caller fixes the buffer size; LibDate uses 32 bytes.
            /// </summary>
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void pac_i8026W_GetLibDate(Byte[] libDate);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_GetFirmwareVer(Int32 Slot);// get Firmware Version 

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_Init(Int32 Slot);

            //==================================================================================
            // Digital Output
            //==================================================================================
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void pac_i8026W_WriteDO(Int32 slot, Int16 doVal);// write Do value
            
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void pac_i8026W_WriteDOBit(Int32 slot, Int32 chIndex, Int16 bitVal);

            /// <summary>
            /// Returns a status and fills both ref values and both arrays; the arrays carry no
            /// length, so their size is set by the caller.
            /// </summary>
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadDIO(Int32 slot, ref Int16 diVal, ref Int16 doVal, Byte[] diBitArr, Byte[] doBitArr);  

            //==================================================================================
            // Analog Output
            //==================================================================================

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_WriteAO(Int32 slot, Int32 chIndex, Int16 gain, float aoData);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_WriteAOHex(Int32 slot, Int32 chIndex, Int16 gain, Int16 hexData);


            /// <summary>
            /// The float readback gives the value in engineering units, while the Hex variant below
            /// gives the raw code.
            /// </summary>
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadbackAO(Int32 slot, Int32 chIndex, ref float fVal);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadbackAOHex(Int32 slot, Int32 chIndex, ref Int16 hVal);

            /// <summary>
            /// Returns nothing, so the ref values are the only output; the gain value is unsigned
            /// and the offset signed.
            /// </summary>
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void pac_i8026W_ReadAO_GainOffset(Int32 slot, Int32 chIndex, Int16 gain, ref UInt16 gainValue, ref Int16 offsetValue);

            //==================================================================================
            // Analog Input
            //==================================================================================
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadAIHex(Int32 slot, Int32 chIndex, Int16 gain, ref Int16 hVal);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadAI(Int32 slot, Int32 chIndex, Int16 gain, ref float fVal);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Int16 pac_i8026W_ReadAIGainOffset(Int32 slot, Int32 ch, Int16 gain, ref UInt16 gainValue, ref Int16 offsetValue);

            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void pac_i8026W_Set_AVGCnt(Int32 slot, UInt16 cnt);


            /*
             *  Io Function
             */
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern void outB(Int32 slot, Int16 offset, Byte v);// write byte : I/O

            /// <summary>
            /// Reads one byte at a register offset within the slot's I/O space; outB is the
            /// matching write.
            /// </summary>
            [DllImport("pac_i8026W_UWP_x64.dll")]
            public static extern Byte inB(Int32 slot, Int16 offset);

        }

        public static Int16 LibVersion()
        {
            return NativeMethods.pac_i8026W_GetLibVersion();
        }

        public static Int16 FirmwareVersion(Int32 slot)
        {
            return NativeMethods.pac_i8026W_GetFirmwareVer(slot);
        }

        public static string LibDate()
        {
            // Bytes the native call leaves at zero decode as trailing NUL characters in the
            // returned string.
            Byte[] b = new Byte[32];
            NativeMethods.pac_i8026W_GetLibDate(b);
            return AscArr2Str(b);
        }
        
        public static Int16 Init(Int32 slot)
        {
            return NativeMethods.pac_i8026W_Init(slot);
        }

        /// <summary>
        /// Bytes above 0x7F are not ASCII and are replaced by a fallback character during the
        /// conversion.
        /// </summary>
        private static string AscArr2Str(Byte[] b)
        {
            // ASCII converted to UTF-16 doubles the byte count; all the converted bytes are
            // decoded, one character per byte of b.
            return Encoding.Unicode.GetString(Encoding.Convert(Encoding.ASCII, Encoding.Unicode, b));
        }

        /// <summary>
        /// Unlike AscArr2Str, decodes as UTF-16 little-endian, two bytes per character:
        /// {0x41,0x00,0x42,0x00} gives "AB". An odd final byte becomes a replacement character, and
        /// a null buffer fails on buffer.Length.
        /// </summary>
        public static string Arr2Str(Byte[] buffer)
        {
            return new System.Text.UnicodeEncoding().GetString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes all outputs at once from doVal; WriteDOBit changes only the channel given by
        /// chIndex.
        /// </summary>
        public static void WriteDO(int slot, short doVal)
        {
            NativeMethods.pac_i8026W_WriteDO(slot, doVal);
        }

        /// <summary>
        /// Raw byte write at a register offset, with no status returned.
        /// </summary>
        public static void outp(int slot, short offset, byte data)
        {
            NativeMethods.outB(slot, offset, data);
        }

        public static byte inp(int slot, short offset)
        {
            return NativeMethods.inB(slot, offset);
        }

        public static void WriteDOBit(int slot, int chIndex, short bitVal)
        {
            NativeMethods.pac_i8026W_WriteDOBit(slot, chIndex, bitVal);
        }

        /// <summary>
        /// The caller owns both arrays and must size them before the call.
        /// </summary>
        public static Int16 ReadDIO(int slot, ref Int16 diVal, ref Int16 doVal, Byte[] diBitArr, Byte[] doBitArr)
        {
            return NativeMethods.pac_i8026W_ReadDIO(slot, ref diVal, ref doVal, diBitArr,doBitArr);   
        }

        //==================================================================================
        // Analog Output
        //==================================================================================
        public static Int16 WriteAO(Int32 slot, Int32 chIndex, Int16 gain, float aoData)
        {
            // aoData is a float value; WriteAOHex takes the raw code instead. Both use the same
            // gain code and return the native status.
            return NativeMethods.pac_i8026W_WriteAO(slot, chIndex, gain, aoData);
        }

        public static Int16 WriteAOHex(Int32 slot, Int32 chIndex, Int16 gain, Int16 hexData)
        {
            return NativeMethods.pac_i8026W_WriteAOHex(slot, chIndex, gain, hexData);
        }

        /// <summary>
        /// The read value lands in fVal only through the ref parameter; the return value is the
        /// native status.
        /// </summary>
        public static Int16 AOReadback(Int32 slot, Int32 chIndex, ref float fVal)
        {
            return NativeMethods.pac_i8026W_ReadbackAO(slot, chIndex, ref fVal);
        }

        public static Int16 AOHexReadback(Int32 slot, Int32 chIndex, ref Int16 hVal)
        {
            return NativeMethods.pac_i8026W_ReadbackAOHex(slot, chIndex, ref hVal);
        }

        /// <summary>
        /// Void like its native counterpart, so no status reports whether gainValue and offsetValue
        /// were written.
        /// </summary>
        public static void ReadAO_GainOffset(Int32 slot, Int32 chIndex, Int16 gain, ref UInt16 gainValue, ref Int16 offsetValue)
        {
            NativeMethods.pac_i8026W_ReadAO_GainOffset(slot, chIndex, gain, ref gainValue, ref offsetValue);
        }

        //==================================================================================
        // Analog Input
        //==================================================================================
        public static Int16 ReadAIGainOffset(Int32 slot, Int32 ch, Int16 gain, ref UInt16 gainValue, ref Int16 offsetValue)
        {
            // Same outputs as the analog output variant, but this call also returns a native
            // status.
            return NativeMethods.pac_i8026W_ReadAIGainOffset(slot, ch, gain, ref gainValue, ref offsetValue);
        }

        public static Int16 ReadAIHex(Int32 slot, Int32 chIndex, Int16 gain, ref Int16 hVal)
        {
            return NativeMethods.pac_i8026W_ReadAIHex(slot, chIndex, gain, ref hVal);
        }

        public static Int16 ReadAI(Int32 slot, Int32 chIndex, Int16 gain, ref float fVal)
        {
            return NativeMethods.pac_i8026W_ReadAI(slot, chIndex, gain, ref fVal);
        }
    }
}
