/*
 * Base for response parsers and the wrapper types they fill. Its own Parse always reports
 * ParseError and both ToObject methods return default, so a subclass has to override whatever it
 * uses. Result<T> creates data up front only for types that are not string, not abstract, and have
 * a public parameterless constructor; for any other type, data stays at its default.
 */
using System;

/// <summary>
/// 応答パーサーの基底（JSON版・MsgPack版がそれぞれ必要な方を上書きする）
/// </summary>
public abstract class NwParseBase
{
	/// <summary>
	/// 応答の本体 {"data": ...}
	/// </summary>
	public class Result<T>
	{
		public T data;

		public Result()
		{
			if (typeof(T) != typeof(string) && !typeof(T).IsAbstract && typeof(T).GetConstructor(Type.EmptyTypes) != null)
				data = Activator.CreateInstance<T>();
		}
	}

	public class Data<T0>
	{
		/// <summary>
		/// Fields are positional (_00, _01, _02) and are read by index, not by name.
		/// </summary>
		public T0 _00;
	}

	public class Data<T0, T1>
	{
		public T0 _00;
		public T1 _01;
	}

	public class Data<T0, T1, T2>
	{
		public T0 _00;
		public T1 _01;
		public T2 _02;
	}

	public virtual NetworkError Parse(NwCmdBase cmd, HttpResponse response)
	{
		return NetworkError.ParseError;
	}

	public virtual T ToObject<T>(string text)
	{
		return default(T);
	}

	public virtual T ToObject<T>(byte[] bytes)
	{
		return default(T);
	}
}
