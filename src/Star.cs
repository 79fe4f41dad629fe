using UnityEngine;

public class Star : MonoBehaviour {

	[SerializeField] GameObject[] stars = new GameObject[3];

	/// <summary>
	/// Lights one star per goal of a won match's goal difference, at most 3; a draw or a loss
	/// lights none. Returns the number lit.
	/// </summary>
	public int SetStar(int gd)
	{
		int n = Mathf.Clamp (gd, 0, 3);
		for (int i = 0; i < 3; i++) {
			stars [i].SetActive (i < n);
		}
		gameObject.SetActive (true);
		return n;
	}
}
