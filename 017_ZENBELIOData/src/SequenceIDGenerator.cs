/*
 * Hands out increasing uint IDs: Next raises the counter under a lock and returns the new value,
 * so the first call after construction or Reset() returns 1.
 */
namespace ZENBELIO.Data
{
	public class SequenceIDGenerator
	{
		private uint _Current;
		public uint Current { get { return _Current; } }

		private object _SequenceGeneratorLock = new object();

		public SequenceIDGenerator()
		{
			_Current = 0;
		}

        public uint Next()
		{
            lock (_SequenceGeneratorLock)
            {
				_Current++;
				return _Current;
			}
		}

		public void Reset()
		{
			_Current = 0;
		}

		/// <summary>
		/// Next then returns one more than _ResetID, e.g. Reset(41) makes the next ID 42.
		/// </summary>
		public void Reset(uint _ResetID)
		{
			_Current = _ResetID;
		}

		public override string ToString()
		{
			return "Sequence - CurrentValue = " + _Current.ToString();
		}
	}
}
