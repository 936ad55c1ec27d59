using System;

namespace Com.Scheduler
{
	// VIP early access: players of a high enough VIP level play a machine in the days before its release.
	public static class MachineVIPEarlyUnlock
	{
		public const double vipEarlyAccessTime = 7;
		private const int vipEarlyAccessLevel = 3;

		public static bool isVIPEarlyUnlocked(string levelName)
		{
			LevelDefinition level = LevelManager.getLevelDefinition(levelName);
			if (level == null || level.releaseDateTime == DateTime.MinValue)
			{
				return false;
			}
			double daysToRelease = (level.releaseDateTime - DateTimeCheat.GetSimulatedDateTime()).TotalDays;
			return daysToRelease > 0 && daysToRelease < vipEarlyAccessTime
				&& DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2) >= vipEarlyAccessLevel;
		}
	}
}
