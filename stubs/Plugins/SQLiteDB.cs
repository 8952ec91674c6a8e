// Stand-in for the game's SQLite plug-in (SQLiteDB / SQLiteQuery): the database handle. The work
// is handed to Mono.Data.Sqlite.
using System;
using System.IO;
using Mono.Data.Sqlite;

public class SQLiteDB
{
	internal SqliteConnection m_connection;
	private string m_tempPath;

	/// <summary>
	/// Opens the database file at _path, creating it if it does not exist.
	/// </summary>
	public void Open(string _path)
	{
		Close();
		m_connection = new SqliteConnection("Data Source=" + _path + ";Version=3;");
		m_connection.Open();
	}

	/// <summary>
	/// Opens the bytes of _stream as a database: they are copied to a temporary file that is
	/// deleted on Close. An empty stream gives an empty database. _name only labels the file.
	/// </summary>
	public void OpenStream(string _name, Stream _stream)
	{
		Close();
		m_tempPath = Path.Combine(Path.GetTempPath(), _name + "_" + Guid.NewGuid().ToString("N") + ".db");
		using (FileStream file = File.Create(m_tempPath))
		{
			if (_stream.CanSeek)
				_stream.Position = 0;
			_stream.CopyTo(file);
		}
		m_connection = new SqliteConnection("Data Source=" + m_tempPath + ";Version=3;");
		m_connection.Open();
	}

	public void Close()
	{
		if (m_connection != null)
		{
			m_connection.Close();
			m_connection.Dispose();
			m_connection = null;
		}
		if (m_tempPath != null)
		{
			try { File.Delete(m_tempPath); } catch (IOException) { }
			m_tempPath = null;
		}
	}

	public long LastInsertRowId()
	{
		using (SqliteCommand cmd = m_connection.CreateCommand())
		{
			cmd.CommandText = "SELECT last_insert_rowid()";
			return Convert.ToInt64(cmd.ExecuteScalar());
		}
	}
}
