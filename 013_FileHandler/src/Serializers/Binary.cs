namespace FileHandler.Serializers
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization.Formatters.Binary;

	/// <summary>
	/// A serializer that converts serializable objects to a binary array and back.
	/// </summary>
	public class Binary
	{
		/// <summary>
		/// Lets the formatter build only the types that the program's files hold: those of the
		/// program's own assemblies (signed as this one is) and the framework's generic collections
		/// (List, Dictionary, their pairs and comparers). Any other type that the data names is
		/// refused before it is built, as building some of them runs code.
		/// </summary>
		private sealed class ProgramTypesBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type != null
					&& (type.Assembly.GetName().GetPublicKeyToken().SequenceEqual(typeof(Binary).Assembly.GetName().GetPublicKeyToken())
						|| (type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic")))
					return type;
				throw new System.Runtime.Serialization.SerializationException("Le type " + typeName + " (" + assemblyName + ") n'est pas un type des fichiers du programme.");
			}
		}

		#region Functions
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
				var bf = new BinaryFormatter { Binder = new ProgramTypesBinder() };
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
