/*
 * Loads the SCN_FootballKing scene as soon as this object starts.
 */
using UnityEngine;

public class ProjectManager : MonoBehaviour 
{

	private	void	Start()
	{
		Application.LoadLevel("SCN_FootballKing");
	}

}
