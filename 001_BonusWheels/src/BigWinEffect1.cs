/*
 * Adds nothing to WinEffectMegaInstantiator, so it behaves like that base.
 */
using UnityEngine;

public class BigWinEffect1 : WinEffectMegaInstantiator 
{

}
