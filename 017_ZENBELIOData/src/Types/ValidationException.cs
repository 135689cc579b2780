/*
 * Exception the value types throw when a string fails their validation.
 */
namespace ZENBELIO.Data.Types
{
	public class ValidationException : System.Exception
	{
		public ValidationException(string _Message) : base(_Message)
		{
		}
	}
}
