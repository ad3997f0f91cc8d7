// A stand-in for Microsoft SQL Server, for trying and testing Toxic3 only: it answers on 127.0.0.1 in as much
// TDS as Mono's SqlClient speaks (PRELOGIN, LOGIN7, sp_executesql requests) and runs the page's T-SQL in SQLite.
// Usage: SqlServer [--port 1433] file.sql ...   (the SQL files are loaded at start)
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// Speaks just enough TDS for SqlClient and runs each RPC's T-SQL, rewritten, in one in-memory
// SQLite database loaded from the SQL files.
var port = 1433;
var collation = new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS; every string goes as NVARCHAR
var db = new SqliteConnection("Data Source=:memory:");
db.Open();
for (int i = 0; i < args.Length; i++)
{
	if (args[i] == "--port") { port = int.Parse(args[++i]); continue; }
	using var load = db.CreateCommand();
	load.CommandText = File.ReadAllText(args[i]);
	load.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}");
while (true)
{
	var client = listener.AcceptTcpClient();
	new Thread(() => Serve(client)) { IsBackground = true }.Start();
}

void Serve(TcpClient client)
{
	using var stream = client.GetStream();
	try
	{
		while (true)
		{
			var (type, message) = Receive(stream);
			var reply = new BinaryWriter(new MemoryStream());
			// Each PRELOGIN gets one fixed reply whatever the client offers; any packet other than
			// PRELOGIN, LOGIN7 or RPC, a plain SQL batch included, gets only a DONE, where SQL
			// Server would run the batch.
			if (type == 0x12) reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
			else if (type == 0x10) Login(reply);
			else if (type == 0x03) Execute(reply, message);
			else Done(reply, 0x20, 0);
			Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
		}
	}
	catch (EndOfStreamException) { }
	catch (IOException) { }
	finally { client.Close(); }
}

(byte, byte[]) Receive(Stream stream)
{
	var message = new MemoryStream();
	var header = new byte[8];
	do
	{
		stream.ReadExactly(header);
		var body = new byte[(header[2] << 8 | header[3]) - 8];
		stream.ReadExactly(body);
		message.Write(body);
	} while ((header[1] & 1) == 0);
	return (header[0], message.ToArray());
}

void Send(Stream stream, byte[] data)
{
	const int size = 4096 - 8;
	for (int at = 0, id = 1; ; at += size, id++)
	{
		var length = Math.Min(size, data.Length - at);
		var last = at + length >= data.Length;
		stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, (byte)id, 0 });
		stream.Write(data, at, length);
		if (last) break;
	}
}

// The LOGIN7 message is never read, so any user and password are accepted, unlike SQL Server.
void Login(BinaryWriter w)
{
	EnvChange(w, 1, Name("Toxic"), Name("master"));
	EnvChange(w, 7, new byte[] { 5 }.Concat(collation).ToArray(), new byte[] { 0 });
	Token(w, 0xAD, t => { t.Write((byte)1); t.Write(new byte[] { 0x74, 0, 0, 4 }); t.Write(Name("SQL Server stand-in")); t.Write(new byte[] { 16, 0, 0, 0 }); });
	EnvChange(w, 4, Name("4096"), Name("4096"));
	Done(w, 0, 0);
}

void Execute(BinaryWriter w, byte[] message)
{
	var r = new BinaryReader(new MemoryStream(message));
	r.ReadBytes(r.ReadInt32() - 4);
	r.ReadBytes(6); // 0xFFFF, proc id 10 (sp_executesql), option flags
	var values = new List<(string Name, string? Value)>();
	while (r.BaseStream.Position < message.Length)
	{
		var name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
		r.ReadBytes(2); // status, type NVARCHAR
		var max = r.ReadUInt16();
		r.ReadBytes(5);
		string? value = null;
		if (max == 0xFFFF && r.ReadUInt64() != ulong.MaxValue)
		{
			var chunks = new MemoryStream();
			for (int n; (n = r.ReadInt32()) != 0;) chunks.Write(r.ReadBytes(n));
			value = Encoding.Unicode.GetString(chunks.ToArray());
		}
		else if (max != 0xFFFF && r.ReadUInt16() is var n && n != 0xFFFF) value = Encoding.Unicode.GetString(r.ReadBytes(n));
		values.Add((name, value));
	}
	// As in SQL Server, a failing statement ends neither the batch nor the transaction, unless SET XACT_ABORT ON;
	// "IF @@ERROR <> 0 ROLLBACK TRAN ELSE COMMIT TRAN" looks at the batch's last statement alone.
	var sql = values[0].Value!;
	var abort = Regex.IsMatch(sql, @"\bSET\s+XACT_ABORT\s+ON\b", RegexOptions.IgnoreCase);
	var rollbackOnError = Regex.IsMatch(sql, @"\bIF\s+@@ERROR\s*<>\s*0\s+ROLLBACK\b", RegexOptions.IgnoreCase);
	lock (db)
	{
		using var tran = db.BeginTransaction();
		var error = 0;
		foreach (Match statement in Regex.Matches(ToSqlite(sql), "(?:'(?:[^']|'')*'|[^;'])+"))
		{
			if (statement.Value.Trim() == "") continue;
			using var command = db.CreateCommand();
			command.Transaction = tran;
			command.CommandText = statement.Value;
			foreach (var (name, value) in values.Skip(2)) command.Parameters.AddWithValue(name.ToLowerInvariant(), (object?)value ?? DBNull.Value);
			var start = w.BaseStream.Position;
			try
			{
				using var reader = command.ExecuteReader();
				long rows = 0;
				if (reader.FieldCount > 0)
				{
					w.Write((byte)0x81);
					w.Write((ushort)reader.FieldCount);
					for (int i = 0; i < reader.FieldCount; i++)
					{
						// Every column is sent as NVARCHAR of a fixed size and every value as
						// invariant-culture text, whatever its type, where SQL Server sends the
						// real types.
						w.Write(0); w.Write((ushort)1); w.Write((byte)0xE7); w.Write((ushort)8000);
						w.Write(collation);
						w.Write(Name(reader.GetName(i)));
					}
					for (; reader.Read(); rows++)
					{
						w.Write((byte)0xD1);
						for (int i = 0; i < reader.FieldCount; i++)
						{
							if (reader.IsDBNull(i)) { w.Write((ushort)0xFFFF); continue; }
							var bytes = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture)!);
							w.Write((ushort)bytes.Length); w.Write(bytes);
						}
					}
				}
				else rows = Math.Max(reader.RecordsAffected, 0);
				Done(w, 0x11, rows);
				error = 0;
			}
			catch (SqliteException e)
			{
				w.BaseStream.SetLength(start);
				w.BaseStream.Position = start;
				Token(w, 0xAA, t =>
				{
					t.Write(e.SqliteErrorCode); t.Write((byte)1); t.Write((byte)16);
					var text = Encoding.Unicode.GetBytes(e.Message);
					t.Write((ushort)(text.Length / 2)); t.Write(text);
					t.Write(Name("stand-in")); t.Write((byte)0); t.Write(1);
				});
				Done(w, 0x03, 0);
				error = e.SqliteErrorCode;
				if (abort) break;
			}
		}
		if (error != 0 && (abort || rollbackOnError)) tran.Rollback();
		else tran.Commit();
		Done(w, 0, 0);
	}
}

// The T-SQL that the page writes, in SQLite's words; string literals stay as they are.
string ToSqlite(string sql) =>
	string.Concat(Regex.Split(sql, "('(?:[^']|'')*')").Select((part, i) => i % 2 == 1 ? part : ToSqliteWords(part)));

string ToSqliteWords(string part)
{
	// Outside literals '+' always becomes '||', so adding numbers concatenates them, unlike T-SQL.
	part = Regex.Replace(part, @"\bBEGIN\s+TRAN\b|\bSET\s+XACT_ABORT\s+ON\b|\bIF\s+@@ERROR\b.*", "", RegexOptions.IgnoreCase | RegexOptions.Singleline).Replace("+", "||");
	foreach (var (pattern, replacement) in new[] {
		(@"\bgetdate\(\)", "datetime('now','localtime')"), (@"\bleft\(([^,()]+),", "substr($1,1,"), (@"\bright\(([^,()]+),", "substr($1,-"),
		(@"\binsert\s+(?!into\b)", "insert into "), (@"(?<!\(\s*)\b(insert|update|delete|select)\b", ";$1") })
		part = Regex.Replace(part, pattern, replacement, RegexOptions.IgnoreCase);
	return Regex.Replace(part, @"@\w+", m => m.Value.ToLowerInvariant());
}

byte[] Name(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

void Token(BinaryWriter w, byte type, Action<BinaryWriter> body)
{
	var data = new BinaryWriter(new MemoryStream());
	body(data);
	var bytes = ((MemoryStream)data.BaseStream).ToArray();
	w.Write(type); w.Write((ushort)bytes.Length); w.Write(bytes);
}

void EnvChange(BinaryWriter w, byte type, byte[] value, byte[] old) => Token(w, 0xE3, t => { t.Write(type); t.Write(value); t.Write(old); });

void Done(BinaryWriter w, ushort status, long rows)
{
	w.Write((byte)0xFD); w.Write(status); w.Write((ushort)0xC1); w.Write(rows);
}
