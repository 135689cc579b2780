/*
 * Serializable record of one activation: hardware id, product, key, user name, an activated flag
 * and a timestamp, written and read by name through ISerializable.
 */
using System;
using System.Runtime.Serialization;
namespace Commons.Activation
{
	[Serializable]
	public class ActivationInfo: ISerializable
	{
		public bool Activated
		{
			get;
			set;
		}

		public string HardwareId
		{
			get;
			set;
		}

		public string Product
		{
			get;
			set;
		}

		public string ActivationKey
		{
			get;
			set;
		}

		public string UserName
		{
			get;
			set;
		}

		public DateTime Timestamp
		{
			get;
			set;
		}

		public ActivationInfo()
		{
		}

		/// <summary>
		/// The entry names read here must match those written in GetObjectData.
		/// </summary>
		protected ActivationInfo(SerializationInfo info, StreamingContext context)
		{
			this.HardwareId = info.GetString("HardwareId");
			this.Product = info.GetString("Product");
			this.ActivationKey = info.GetString("ActivationKey");
			this.UserName = info.GetString("UserName");
			this.Activated = info.GetBoolean("Activated");
			// GetDateTime throws SerializationException when the stream has no Timestamp entry.
			// Catching it lets such data still load, with Timestamp left at DateTime.MinValue.
			try
			{
				this.Timestamp = info.GetDateTime("Timestamp");
			}
			catch (SerializationException)
			{
			}
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("HardwareId", this.HardwareId);
			info.AddValue("Product", this.Product);
			info.AddValue("ActivationKey", this.ActivationKey);
			info.AddValue("UserName", this.UserName);
			info.AddValue("Activated", this.Activated);
			info.AddValue("Timestamp", this.Timestamp);
		}
	}
}
