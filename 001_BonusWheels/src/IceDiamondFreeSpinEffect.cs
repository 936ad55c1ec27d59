/*
 * Gives the ice diamond free-spin effect its own component type, with the behaviour of
 * BlazingFactoryFreeSpinEffect unchanged.
 */
using UnityEngine;

public class IceDiamondFreeSpinEffect : BlazingFactoryFreeSpinEffect
{
}
