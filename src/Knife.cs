using UnityEngine;

/// <summary>
/// The general knife.
/// </summary>
public class Knife : AbsKnife
{
}
