using System;

namespace Com.Scheduler
{
	// Free preview: in the days after its release a new machine can be played below its unlock level.
	public static class MachineNewTemporaryUnlock
	{
		private const double newTemporaryUnlockTime = 3;

		public static bool isNewTemporaryUnlocked(string levelName)
		{
			LevelDefinition level = LevelManager.getLevelDefinition(levelName);
			if (level == null || level.releaseDateTime == DateTime.MinValue || App.Player.level >= level.unlockLevel)
			{
				return false;
			}
			double daysSinceRelease = (DateTimeCheat.GetSimulatedDateTime() - level.releaseDateTime).TotalDays;
			return daysSinceRelease >= 0 && daysSinceRelease < newTemporaryUnlockTime;
		}
	}
}
