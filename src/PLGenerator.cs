/*
 * Holds a public IsStarted flag; Start and Update are empty.
 */
using UnityEngine;

public class PLGenerator : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }

  public bool IsStarted;
}
