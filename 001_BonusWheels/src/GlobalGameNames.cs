// The games this code base builds; SlotsApp.game names the running one.
public static class GlobalGameNames
{
	/// <summary>
	/// SlotsApp.game holds one of these values. Names are compared exactly as written, so ZEUS and
	/// Zeus are different values.
	/// </summary>
	public enum GameNames
	{
		/// <summary>
		/// Default is the first member, value 0, which an unset field of this enum holds.
		/// </summary>
		Default,
		BoycCarter,
		BoycTut,
		ByocGods,
		ByocGrimms,
		ByocIrelandUltimate,
		ByocLynn,
		ByocNoahs,
		ByocWill,
		Dragon_Valley,
		ElectricTwins,
		FaultyWitch,
		Fortune_Coin_Hir_Mix,
		GOLD_DIGGIN,
		GeishaWilds,
		GoldenDragon,
		GreatBlueII,
		HUTCH,
		Halloween,
		HeavenlyWarriores,
		Hit_It_Rich,
		JungleDelights,
		MegaFortuneDragons,
		MoreGems,
		OasisOfPlenty,
		ObjectionScene,
		OceanOfFortunes,
		PharaohsIdol,
		RhodeyAndFriends,
		Rhodeyland,
		SLOTCITY,
		Shark_Bite,
		Spica,
		SuperLocoCharms,
		TikiWheel,
		UCLobby,
		VAMPIRE,
		VEGAS_WORLD_5_FIESTA,
		VikingForge,
		WheelOfOz,
		ZEUS,
		Zeus,
		game_27,
		game_bigwinfiesta,
		game_nightfly,
		game_secret,
		idinkman,
		jungle,
		mobile,
		sevens
	}

	/// <summary>
	/// SlotsApp.game is read on every access; nothing is cached here.
	/// </summary>
	public static GameNames currentGame
	{
		get { return SlotsApp.game; }
	}
}
