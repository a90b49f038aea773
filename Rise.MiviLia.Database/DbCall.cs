/*
 * Wraps the Btrieve record manager's single BTRCALL entry point for up to 99 data files, with one
 * position block per file number. The engine keeps its state for a file in that block, so Open on
 * a file number must come before any insert, get, update, delete or close on it. Record methods
 * marshal a struct of the given Type into a byte buffer sized by Marshal.SizeOf, pass it with a
 * 255-byte key buffer, and return the raw status code, where 0 means success. Transaction calls
 * use their own scratch buffer rather than a file's position block.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace Rise.MiviLia.Database
{
    public class DbCall : IDisposable 
    {

        /// <summary>
        /// Size of each position block; the same array is passed on every call for a file number,
        /// so its contents must persist between calls.
        /// </summary>
        private const int POSITION_BLOCK_LENGTH = 128;
        private const int KEY_BUFFER_LENGTH = 255;
        /// <summary>
        /// Length of the position block table; a DbSpec.No cast to 99 or more indexes past it and
        /// throws.
        /// </summary>
        private const int DB_FILE_MAX_COUNT = 99;

        /// <summary>
        /// GetDataで指定する取得操作コードです。
        /// </summary>
        public static class GetDataType
        {
            /// <summary>
            /// 指定キー以下で最大のレコードを取得する(Get Less Than or Equal)
            /// </summary>
            public const int Previous = (int)Btrieve.Operation.BO_GET_LE;
        }

        private string dbPath;
        private EngineType engine;
        /// <summary>
        /// Indexed by (int)DbSpec.No; all blocks are allocated zero-filled in the constructor.
        /// </summary>
        private byte[][] m_bytePosBlock;

        [DllImport("w3btrv7.dll", EntryPoint = "BTRCALL")]
        private static extern int BTRCALL_W3BTRV7(uint Operation, Byte[] PosLbk, Byte[] DataBuffer, ref short DataBufferLen, Byte[] KeyBuffer, short KeyBufferLen, short KeyNumber);

        [DllImport("WBTRV32.dll", EntryPoint = "BTRCALL")]
        private static extern int BTRCALL_WBTRV32(uint Operation, Byte[] PosLbk, Byte[] DataBuffer, ref short DataBufferLen, Byte[] KeyBuffer, short KeyBufferLen, short KeyNumber);

        /// <summary>
        /// Unless the engine is WBTRV32, this tries w3btrv7.dll first and retries with WBTRV32.dll
        /// only when that DLL cannot be found. Any other exception becomes -1, so callers see only
        /// status codes.
        /// </summary>
        private int BTRCALL(uint Operation, Byte[] PosLbk, Byte[] DataBuffer, ref short DataBufferLen, Byte[] KeyBuffer, short KeyBufferLen, short KeyNumber)
        {
            int res = 0;
            bool dllNotFoundErr = false;
            if (engine != EngineType.WBTRV32)
            {
                try
                {
                    res = BTRCALL_W3BTRV7(Operation, PosLbk, DataBuffer, ref DataBufferLen, KeyBuffer, KeyBufferLen, KeyNumber);
                }
                catch (DllNotFoundException)
                {
                    dllNotFoundErr = true;
                }
                catch (Exception)
                {
                    // Exceptions other than a missing DLL leave dllNotFoundErr false, so the
                    // second DLL is not tried and -1 is returned.
                    res = -1;
                }
            }
            if (engine == EngineType.WBTRV32 || dllNotFoundErr)
            {
                try
                {
                    res = BTRCALL_WBTRV32(Operation, PosLbk, DataBuffer, ref DataBufferLen, KeyBuffer, KeyBufferLen, KeyNumber);
                }
                catch (Exception)
                {
                    res = -1;
                }
            }
            return res;
        }

        public int Open(DbSpec.No dbNo, Int32 nMode)
        {
            // The file name comes from DbSpec.BtrFiles and is combined with the path given to the
            // constructor.
            string filepath = Path.Combine(dbPath, DbSpec.BtrFiles[dbNo]);
            Byte[] ret = new Byte[0];
            // The path is sent in the key buffer as null-terminated Shift_JIS bytes; the data
            // buffer is empty with length 0, and nMode travels in the key-number slot.
            Byte[] nc = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(filepath + "\0");
            short len = 0;
            int rb = BTRCALL((uint)Btrieve.Operation.BO_OPEN, m_bytePosBlock[(int)dbNo], ret, ref len, nc, (short)nc.Length, (short)nMode);
            return rb;
        }

        public int Close(DbSpec.No dbNo)
        {
            Byte[] ret = new Byte[0];
            Byte[] nc = new Byte[0];
            short len = 0;
            int rb = BTRCALL((uint)Btrieve.Operation.BO_CLOSE, m_bytePosBlock[(int)dbNo], ret, ref len, nc, KEY_BUFFER_LENGTH, 0);
            return rb;
        }

        /// <summary>
        /// One fresh 256-byte array serves as position block, data buffer and key buffer, with key
        /// number -1, so the call is tied to no file number.
        /// </summary>
        public int BeginTransaction()
        {
            short len = 256;
            Byte[] ret = new Byte[256];
            int rb = BTRCALL((uint)Btrieve.Operation.BO_BEGIN_TRAN, ret, ret, ref len, ret, len, -1);
            return rb;
        }

        public int EndTransaction()
        {
            short len = 256;
            Byte[] ret = new Byte[256];
            int rb = BTRCALL((uint)Btrieve.Operation.BO_END_TRAN, ret, ret, ref len, ret, len, -1);
            return rb;
        }

        public int AbortTransaction()
        {
            short len = 256;
            Byte[] ret = new Byte[256];
            int rb = BTRCALL((uint)Btrieve.Operation.BO_ABORT_TRAN, ret, ret, ref len, ret, len, -1);
            return rb;
        }

        public int InsertData(DbSpec.No dbNo, ref object data, Type dataType)
        {
            // A struct larger than 32767 bytes would wrap to a negative length here.
            short len = (short)Marshal.SizeOf(dataType);
            int rb = 0;
            Byte[] newData = new Byte[len];

            IntPtr buffer = Marshal.AllocHGlobal(len);

            try
            {
                // BTRCALL takes byte arrays, so the struct is marshaled to unmanaged memory and
                // then copied into a managed array.
                Marshal.StructureToPtr(data, buffer, true);
                Marshal.Copy(buffer, newData, 0, len);
                Byte[] nc = new Byte[KEY_BUFFER_LENGTH];
                rb = BTRCALL((uint)Btrieve.Operation.BO_INSERT, m_bytePosBlock[(int)dbNo], newData, ref len, nc, (short)nc.Length, 0);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return rb;
        }

        /// <summary>
        /// A GET_EQUAL on key 0 with key1 first positions the file on the record; UPDATE is issued
        /// only if that read returns 0. len is passed by ref to both calls, so the length left by
        /// the read is the one sent with the update.
        /// </summary>
        public int UpdateData(DbSpec.No dbNo, ref object data, Type dataType, object key1)
        {
            short len = (short)Marshal.SizeOf(dataType);
            int rb = 0;
            Byte[] oldData = new Byte[len];
            Byte[] newData = new Byte[len];
            Byte[] key1Byte = new Byte[KEY_BUFFER_LENGTH];

            IntPtr p1 = Marshal.AllocHGlobal(len);
            IntPtr p2 = Marshal.AllocHGlobal(len);
            IntPtr pKey1 = Marshal.AllocHGlobal(KEY_BUFFER_LENGTH);

            try
            {
                Marshal.StructureToPtr(data, p1, true);
                Marshal.Copy(p1, newData, 0, len);
                Marshal.Copy(p2, oldData, 0, len);
                // The key object is marshaled into a 255-byte block and all 255 bytes are copied,
                // so the key buffer is always full length.
                Marshal.StructureToPtr(key1, pKey1, true);
                Marshal.Copy(pKey1, key1Byte, 0, key1Byte.Length);

                rb = BTRCALL((uint)Btrieve.Operation.BO_GET_EQUAL, m_bytePosBlock[(int)dbNo], oldData, ref len, key1Byte, (short)key1Byte.Length, 0);
                if (rb == 0)
                {
                    rb = BTRCALL((uint)Btrieve.Operation.BO_UPDATE, m_bytePosBlock[(int)dbNo], newData, ref len, key1Byte, (short)key1Byte.Length, 0);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p1);
                Marshal.FreeHGlobal(p2);
                Marshal.FreeHGlobal(pKey1);
            }

            return rb;
        }

        /// <summary>
        /// Works like UpdateData: GET_EQUAL on key 0 locates the record, and DELETE runs only on
        /// status 0. The bytes from data are overwritten by that read and serve only as the
        /// buffer's starting contents.
        /// </summary>
        public int DeleteData(DbSpec.No dbNo, ref object data, Type dataType, object key1)
        {
            short len = (short)Marshal.SizeOf(dataType);
            int rb = 0;
            Byte[] oldData = new Byte[len];
            Byte[] key1Byte = new Byte[KEY_BUFFER_LENGTH];

            IntPtr p1 = Marshal.AllocHGlobal(len);
            IntPtr pKey1 = Marshal.AllocHGlobal(KEY_BUFFER_LENGTH);

            try
            {
                Marshal.StructureToPtr(data, p1, true);
                Marshal.Copy(p1, oldData, 0, len);
                Marshal.StructureToPtr(key1, pKey1, true);
                Marshal.Copy(pKey1, key1Byte, 0, key1Byte.Length);

                rb = BTRCALL((uint)Btrieve.Operation.BO_GET_EQUAL, m_bytePosBlock[(int)dbNo], oldData, ref len, key1Byte, (short)key1Byte.Length, 0);
                if (rb == 0)
                {
                    rb = BTRCALL((uint)Btrieve.Operation.BO_DELETE, m_bytePosBlock[(int)dbNo], oldData, ref len, key1Byte, (short)key1Byte.Length, 0);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p1);
                Marshal.FreeHGlobal(pKey1);
            }

            return rb;
        }

        /// <summary>
        /// code is passed as the raw operation, for example GetDataType.Previous, and keyNo selects
        /// the index. On status 0 the returned bytes are marshaled back into a new dataType
        /// instance that replaces data; on any other status data is left unchanged.
        /// </summary>
        public int GetData(DbSpec.No dbNo, int code, ref object data, Type dataType, object key, int keyNo)
        {
            short len = (short)Marshal.SizeOf(dataType);
            int rb = 0;
            Byte[] dataByte = new Byte[len];
            Byte[] keyByte = new Byte[KEY_BUFFER_LENGTH];

            IntPtr pData = Marshal.AllocHGlobal(len);
            IntPtr pKey = Marshal.AllocHGlobal(KEY_BUFFER_LENGTH);

            try
            {
                Marshal.StructureToPtr(key, pKey, true);
                Marshal.Copy(pKey, keyByte, 0, keyByte.Length);

                rb = BTRCALL((uint)code, m_bytePosBlock[(int)dbNo], dataByte, ref len, keyByte, (short)keyByte.Length, (short)keyNo);
                if (rb == 0)
                {
                    // Copies len bytes, the length the engine left after the call, into the
                    // unmanaged block before rebuilding the struct.
                    Marshal.Copy(dataByte, 0, pData, len);
                    data = Marshal.PtrToStructure(pData, dataType);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pData);
                Marshal.FreeHGlobal(pKey);
            }

            return rb;
        }
        
        private DbCall() { }   // disabled by not implementation.

        /// <summary>
        /// Stores the directory used by Open and the engine that picks the DLL in BTRCALL.
        /// </summary>
        public DbCall(string path, EngineType engine)
        {
            dbPath = path;
            this.engine = engine;
            m_bytePosBlock = new Byte[DB_FILE_MAX_COUNT][];
            for (int i = 0; i < DB_FILE_MAX_COUNT; i++)
            {
                m_bytePosBlock[i] = new Byte[POSITION_BLOCK_LENGTH];
            }
        }

        /// <summary>
        /// Releases nothing; open files are closed only through Close.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
