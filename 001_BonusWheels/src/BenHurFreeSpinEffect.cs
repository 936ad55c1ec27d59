/*
 * Takes on all the behaviour of BlazingFactoryFreeSpinEffect unchanged.
 */
using UnityEngine;

public class BenHurFreeSpinEffect : BlazingFactoryFreeSpinEffect 
{
}
