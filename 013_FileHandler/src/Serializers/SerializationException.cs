/*
 * Exception thrown by the Binary serializer, carrying only a message.
 */
namespace FileHandler.Serializers
{
	using System;
	
	public class SerializationException : Exception
	{
		public SerializationException(String _msg) : base (_msg) { }
	}
}
