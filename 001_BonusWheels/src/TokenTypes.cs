public static class TokenTypes
{
	// No spin token is queued: the next spin has to be started (and paid) anew.
	public const SlotMachine.SpinType SPIN_INITIATED = SlotMachine.SpinType.NONE;
}
