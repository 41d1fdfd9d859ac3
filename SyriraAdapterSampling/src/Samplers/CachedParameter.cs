using System;

namespace Syrira.Adapter.Sampling.Samplers
{
	/// <summary>
	/// Holds one sampled value with the round it was read in, so each value is read at most once
	/// per round.
	/// </summary>
	public class CachedParameter<T>
	{
		public T Value
		{
			get;
			set;
		}

		public bool ValueIsEmpty
		{
			get;
			set;
		}

		public long LastModifiedRound
		{
			get;
			set;
		}

		public CachedParameter()
		{
			// An initializer-supplied Value still counts as empty, so the first ShouldEvaluate
			// returns true.
			ValueIsEmpty = true;
		}

		public void SetValue(T newValue, long roundNumber)
		{
			if(ValueIsEmpty)
			{
				ValueIsEmpty = false;
			}
			Value = newValue;
			LastModifiedRound = roundNumber;
		}

		public override string ToString()
		{
			return String.Format("Value={0}, LastModifiedRound={1}", Value, LastModifiedRound);
		}

		/// <summary>
		/// True when nothing was ever set or the stored round differs from the current one; a set
		/// with round 5 suppresses reevaluation only while the round is 5.
		/// </summary>
		public bool ShouldEvaluate(long currentRound)
		{
			if(ValueIsEmpty)
			{
				return true;
			}

			if(LastModifiedRound == currentRound)
			{
				return false;
			}

			return true;
		}	
	}
}
