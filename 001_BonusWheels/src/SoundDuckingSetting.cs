// Whether a sound effect lowers the music while it plays.
public enum SoundDuckingSetting
{
	DoNotDuck
}
