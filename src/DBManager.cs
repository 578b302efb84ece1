/*
 * Keeps a login history in a SQLite file under persistentDataPath, one row per sid, and reads back
 * the newest entry. Each call opens its own connection, creating the table first if needed, and
 * disposes it on return. Arguments bind to $0, $1, and so on, in the order given.
 */
using UnityEngine;
using System.IO;
using Microsoft.Data.Sqlite;

//本地数据库：登录记录
public class DBManager : MonoBehaviour {

	public void InsertLoginLog(Student s){
		using(SqliteConnection c = Open()){
			// INSERT OR REPLACE on the sid primary key overwrites any earlier row for that sid
			// with a fresh time, so the newest login is the one GetLastLoginLog returns.
			Command(c, "INSERT OR REPLACE INTO loginlog(sid, password, logintime) VALUES($0, $1, $2)", s.Sid, s.Password, System.DateTime.UtcNow.Ticks).ExecuteNonQuery();
		}
	}

	//最后一次登录的记录，没有时为null
	public Loginlog GetLastLoginLog(){
		using(SqliteConnection c = Open())
		using(SqliteDataReader reader = Command(c, "SELECT sid, password FROM loginlog ORDER BY logintime DESC LIMIT 1").ExecuteReader()){
			if(!reader.Read()){
				return null;
			}
			Loginlog log = new Loginlog();
			log.Sid = reader.GetString(0);
			log.Password = reader.GetString(1);
			return log;
		}
	}

	public void DeleteLoginLog(string sid){
		using(SqliteConnection c = Open()){
			Command(c, "DELETE FROM loginlog WHERE sid = $0", sid).ExecuteNonQuery();
		}
	}

	SqliteConnection Open(){
		SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "game.db"));
		c.Open();
		Command(c, "CREATE TABLE IF NOT EXISTS loginlog(sid TEXT PRIMARY KEY, password TEXT, logintime INTEGER)").ExecuteNonQuery();
		return c;
	}

	SqliteCommand Command(SqliteConnection c, string sql, params object[] args){
		SqliteCommand command = c.CreateCommand();
		command.CommandText = sql;
		for(int i = 0; i < args.Length; i++){
			command.Parameters.AddWithValue("$" + i, args[i]);
		}
		return command;
	}
}
