/*
 * The three values a CounterUpdater text shows: Scores, Crystals and Xp.
 */
namespace LANRIDOR
{
	public enum CounterType
	{
		Scores,
		Crystals,
		Xp,
	}
}
