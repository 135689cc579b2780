/*
 * Exception that always carries the message "Pure virtual method called".
 */
namespace ZENBELIO
{
	public class PureVirtualMethodException : System.Exception
	{
		public PureVirtualMethodException() : base("Pure virtual method called")
		{
		}
	}
}
