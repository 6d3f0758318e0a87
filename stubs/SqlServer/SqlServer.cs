// Stand-in for SQL Server, not the real server: it speaks enough of the TDS protocol for
// System.Data.SqlClient (pre-login without encryption, any login, stored-procedure calls,
// result sets as nvarchar text, errors) and runs the work on an in-memory SQLite database.
// Usage: mono SqlServer.exe <port> <script.sql> [more scripts...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace BusMapProject.BUS.Stubs
{
    public class SqlServer
    {
        private static SqliteConnection connDb = new SqliteConnection("Data Source=:memory:");
        private static Dictionary<string, string> dicProcedure = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void Main(string[] args)
        {
            connDb.Open();
            for (int i = 1; i < args.Length; i++)
                LoadScript(File.ReadAllText(args[i]));

            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        //Chạy các bảng và dữ liệu, giữ lại mỗi thủ tục theo tên
        private static void LoadScript(string strScript)
        {
            foreach (string strBatch in Regex.Split(strScript, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                // The procedure body after AS is kept as text and later run by SQLite, so it must
                // be written in SQLite's dialect. SQL Server would instead compile it as T-SQL
                // when the batch runs.
                Match m = Regex.Match(strBatch, @"CREATE\s+PROCEDURE\s+(\w+).*?\bAS\b(.*)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (m.Success)
                    dicProcedure[m.Groups[1].Value] = m.Groups[2].Value;
                else if (strBatch.Trim() != "")
                    new SqliteCommand(strBatch, connDb).ExecuteNonQuery();
            }
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte bType;
                byte[] arrMessage;
                while ((arrMessage = ReadMessage(stream, out bType)) != null)
                {
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(ms, Encoding.Unicode);
                    if (bType == 0x12) // pre-login: version 9.0, encryption not supported
                        w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 9, 0, 0, 0, 0, 0, 2 });
                    else if (bType == 0x10) // login: accepted as it comes, with the default collation
                    {
                        w.Write(new byte[] { 0xE3, 8, 0, 7, 5, 9, 4, 0xD0, 0, 0x34, 0 });
                        w.Write((byte)0xAD);
                        w.Write((ushort)18);
                        w.Write(new byte[] { 1, 0x74, 0, 0, 4, 4 });
                        w.Write("Stub".ToCharArray());
                        w.Write(new byte[] { 9, 0, 0, 0 });
                        WriteDone(w, 0, 0);
                    }
                    else
                    {
                        try
                        {
                            // A plain SQL batch (CommandType.Text) gets this error here, whereas
                            // SQL Server would run it. Code that talks to this stub must use
                            // CommandType.StoredProcedure.
                            if (bType != 0x03)
                                throw new Exception("Only stored-procedure calls are served.");
                            RunProcedure(arrMessage, w);
                        }
                        catch (Exception ex)
                        {
                            ms.SetLength(0);
                            w.Write((byte)0xAA);
                            w.Write((ushort)(14 + 2 * ex.Message.Length));
                            // Every failure is reported with error number 50000. SQL Server gives
                            // each kind of error its own number, so code that branches on
                            // SqlException.Number cannot be tested against this stub.
                            w.Write(50000);
                            w.Write(new byte[] { 1, 16 });
                            w.Write((ushort)ex.Message.Length);
                            w.Write(ex.Message.ToCharArray());
                            w.Write(new byte[] { 0, 0, 1, 0, 0, 0 });
                            WriteDone(w, 2, 0);
                        }
                    }
                    WritePackets(stream, ms.ToArray());
                }
            }
        }

        //Gọi thủ tục theo tên, gắn mỗi tham số theo tên của nó
        private static void RunProcedure(byte[] arrMessage, BinaryWriter w)
        {
            int iPos = BitConverter.ToInt32(arrMessage, 0);
            int iLength = BitConverter.ToUInt16(arrMessage, iPos);
            string strName = Encoding.Unicode.GetString(arrMessage, iPos + 2, 2 * iLength);
            iPos += 4 + 2 * iLength;
            if (!dicProcedure.ContainsKey(strName))
                throw new Exception("Could not find stored procedure '" + strName + "'.");

            SqliteCommand cmd = new SqliteCommand(dicProcedure[strName], connDb);
            while (iPos < arrMessage.Length)
            {
                iLength = arrMessage[iPos];
                string strParam = Encoding.Unicode.GetString(arrMessage, iPos + 1, 2 * iLength);
                iPos += 2 + 2 * iLength;
                byte bParamType = arrMessage[iPos];
                object objValue = DBNull.Value;
                if (bParamType == 0xE7) // nvarchar: max length, collation, length, text
                {
                    iLength = BitConverter.ToUInt16(arrMessage, iPos + 8);
                    iPos += 10;
                    if (iLength != 0xFFFF)
                    {
                        objValue = Encoding.Unicode.GetString(arrMessage, iPos, iLength);
                        iPos += iLength;
                    }
                }
                else if (bParamType == 0x26 || bParamType == 0x6D) // int, float: max length, length, value
                {
                    iLength = arrMessage[iPos + 2];
                    iPos += 3;
                    if (iLength > 0)
                        objValue = bParamType == 0x26 ? (object)BitConverter.ToInt32(arrMessage, iPos) : BitConverter.ToDouble(arrMessage, iPos);
                    iPos += iLength;
                }
                else
                    throw new Exception("Parameter type 0x" + bParamType.ToString("X2") + " is not served.");
                cmd.Parameters.AddWithValue(strParam, objValue);
            }

            // All client threads share the one SQLite connection, so calls run one at a time here,
            // unlike on SQL Server.
            lock (connDb)
            {
                using (SqliteDataReader rdr = cmd.ExecuteReader())
                {
                    long lRows = 0;
                    if (rdr.FieldCount > 0)
                    {
                        // Every column is announced as nullable nvarchar text and every value is
                        // sent through Convert.ToString, so filled DataTables hold strings such as
                        // "10.5". SQL Server sends each column with its declared type.
                        w.Write((byte)0x81);
                        w.Write((ushort)rdr.FieldCount);
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            // user type, nullable, nvarchar(4000) with its collation, column name
                            w.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0x40, 0x1F, 9, 4, 0xD0, 0, 0x34 });
                            w.Write((byte)rdr.GetName(i).Length);
                            w.Write(rdr.GetName(i).ToCharArray());
                        }
                    }
                    while (rdr.Read())
                    {
                        w.Write((byte)0xD1);
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            if (rdr.IsDBNull(i))
                            {
                                w.Write((ushort)0xFFFF);
                                continue;
                            }
                            string strValue = Convert.ToString(rdr.GetValue(i), CultureInfo.InvariantCulture);
                            w.Write((ushort)(2 * strValue.Length));
                            w.Write(strValue.ToCharArray());
                        }
                        lRows++;
                    }
                    WriteDone(w, rdr.FieldCount > 0 ? 0x10 : 0, lRows);
                }
            }
        }

        private static void WriteDone(BinaryWriter w, int iStatus, long lRows)
        {
            w.Write((byte)0xFD);
            w.Write((ushort)iStatus);
            w.Write((ushort)0);
            w.Write(lRows);
        }

        //Một thông điệp có thể trải trên nhiều gói
        private static byte[] ReadMessage(Stream stream, out byte bType)
        {
            BinaryReader r = new BinaryReader(stream);
            MemoryStream ms = new MemoryStream();
            byte[] arrHeader;
            do
            {
                arrHeader = r.ReadBytes(8);
                if (arrHeader.Length < 8)
                {
                    bType = 0;
                    return null;
                }
                byte[] arrBody = r.ReadBytes((arrHeader[2] << 8 | arrHeader[3]) - 8);
                ms.Write(arrBody, 0, arrBody.Length);
            } while ((arrHeader[1] & 1) == 0);
            bType = arrHeader[0];
            return ms.ToArray();
        }

        private static void WritePackets(Stream stream, byte[] arrData)
        {
            int iPacket = 0, iOffset = 0;
            do
            {
                int n = Math.Min(4088, arrData.Length - iOffset);
                stream.Write(new byte[] { 4, (byte)(iOffset + n == arrData.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, (byte)++iPacket, 0 }, 0, 8);
                stream.Write(arrData, iOffset, n);
                iOffset += n;
            } while (iOffset < arrData.Length);
        }
    }
}
