// Stand-in for the game's SQLite plug-in (SQLiteDB / SQLiteQuery): one statement with positional
// '?' parameters, bound in order; the first Step runs it, each Step moves to the next row. The work
// is handed to Mono.Data.Sqlite.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

public class SQLiteQuery
{
	private SqliteCommand m_cmd;
	private SqliteDataReader m_reader;

	public SQLiteQuery(SQLiteDB _db, string _sql)
	{
		m_cmd = _db.m_connection.CreateCommand();
		m_cmd.CommandText = _sql;
	}

	public void Bind(string _value)
	{
		AddParameter(_value);
	}

	public void Bind(int _value)
	{
		AddParameter(_value);
	}

	public void Bind(double _value)
	{
		AddParameter(_value);
	}

	private void AddParameter(object _value)
	{
		SqliteParameter p = m_cmd.CreateParameter();
		p.Value = _value ?? (object)DBNull.Value;
		m_cmd.Parameters.Add(p);
	}

	/// <summary>
	/// true while a result row is available; statements without rows run and return false.
	/// </summary>
	public bool Step()
	{
		if (m_reader == null)
			m_reader = m_cmd.ExecuteReader();
		return m_reader.Read();
	}

	/// <summary>
	/// A NULL column reads as an empty string.
	/// </summary>
	public string GetString(string _column)
	{
		object v = m_reader[_column];
		if (v == null || v is DBNull)
			return string.Empty;
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	public int GetInteger(string _column)
	{
		object v = m_reader[_column];
		if (v == null || v is DBNull)
			return 0;
		return Convert.ToInt32(v, CultureInfo.InvariantCulture);
	}

	public double GetDouble(string _column)
	{
		object v = m_reader[_column];
		if (v == null || v is DBNull)
			return 0.0;
		return Convert.ToDouble(v, CultureInfo.InvariantCulture);
	}

	public void Release()
	{
		if (m_reader != null)
		{
			m_reader.Close();
			m_reader = null;
		}
		if (m_cmd != null)
		{
			m_cmd.Dispose();
			m_cmd = null;
		}
	}
}
