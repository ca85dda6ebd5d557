/*
 * Plain data holder: config id, evaluation text and star count.
 */
using UnityEngine;

public class PassTollgate
{
	public int configId;
	public string evaluate;
	public int star;
}
