/*
 * Declares an empty class that holds no members or behaviour.
 */
using UnityEngine;


using CybeVex;

public class SoundManagerExtensions
{

}
