namespace FileHandler.Serializers
{
	using System;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// A serializer that converts serializable objects to a binary array and back.
	/// </summary>
	public class Binary
	{
		#region Functions
		/// <summary>
		/// Any failure, such as a type not marked [Serializable], is rethrown as this library's
		/// SerializationException with only the original message.
		/// </summary>
		public static Byte[] Bin_Serialize(object obj)
		{
			byte[] ba = null;
			using (var ms = new MemoryStream())
			{
				try
				{
					var bf = new BinaryFormatter();
					bf.Serialize(ms, obj);
					ba = ms.ToArray();
				}
				catch (Exception ex)
				{
					throw new SerializationException(ex.Message);
				}
				finally
				{
					ms.Close();
				}
			}
			return ba;
		}

		public static object Bin_Deserialize(byte[] bytes)
		{
			var ms = new MemoryStream(bytes);
			object obj = null;
			try
			{
				var bf = new BinaryFormatter();
				obj = bf.Deserialize(ms);
			}
			catch (Exception ex)
			{
				throw new SerializationException(ex.Message);
			}
			finally
			{
				ms.Close();
			}
			return obj;
		}

		public static T Bin_Deserialize<T>(byte[] bytes)
		{
			try
			{
				object result = Bin_Deserialize(bytes);
				// A null result yields default(T). A value of the wrong type fails the cast and is
				// rethrown as SerializationException.
				return result != null ? (T)result : default(T);
			}
			catch (Exception ex)
			{
				throw new SerializationException(ex.Message);
			}
		}

		#endregion
	}
}
