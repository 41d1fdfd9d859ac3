namespace Syrira.Adapter.Sampling.Samplers
{
	/// <summary>
	/// One counter shared across samplers so a value read once is reused until the round moves on.
	/// </summary>
	public class Application_Round_Accessor
	{
		public long Round
		{
			get;
			private set;
		}

		public Application_Round_Accessor()
		{
			// Starts at -1 so the first ProgessToNextRound call makes round 0.
			Round = -1;
		}

		public void ProgessToNextRound()
		{
			Round++;
		}
	}
}
