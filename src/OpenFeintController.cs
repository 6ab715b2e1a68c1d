/*
 * Unity component whose dashboard, achievement and score methods have empty bodies, so calling
 * them does nothing; construction creates a SecurityCode instance.
 */
using UnityEngine;

[System.Serializable]
public class OpenFeintController : MonoBehaviour
{
	private string tempStr;
	private SecurityCode Decode;

	public OpenFeintController() 
	{
		// Runs when the component is constructed, which is before Unity calls Start.
		Decode = new SecurityCode();
	}

	public virtual void Start()
	{
	}

	public virtual void Init()
	{
	}

	public static void ViewDashboard()
	{
	}

	public static void ReportAchive(int achiveID, string obj, string callback)
	{
	}

	public static void ReportScore(int leaderboard, int score)
	{
	}

	public virtual void Main()
	{
	}
}
