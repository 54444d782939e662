/*
 * Game Center version of the social layer in which every override and helper has an empty body, so
 * connect, achievement, leaderboard and score calls routed here return without doing anything.
 */
using UnityEngine;

public class IOSGameCenterManager : DeviceSocialBase
{
  private const int requiredLevels = 40;
  private const int requiredGoals = 300;
  private const int requiredTackles = 500;
  private const int requiredPasses = 500;
  private const int requiredGamesWon = 50;
  private const int requiredBoostersUsed = 50;
  private const int requiredMovesUsed = 100;
  private const int requiredMoneySpent = 10000;

  private UserManager _userManager;
  private bool _initCheckComplete;

  void Update()
  {
  }

  public override void Connect()
  {
  }

  public override void ShowAchivments()
  {
  }

  public override void ShowLeaderBoards()
  {
  }
  
  public override void SubmitScoreById(string id, int score)
  {
  }

  public override void ReportAchievementAsComplete(string id)
  {
  }

  public override void IncrementAchievement(string id, int count)
  {
  }

  /// <summary>
  /// Takes a current value, a target and an achievement id, but its body is empty like the rest.
  /// </summary>
  private void ProcessIncrement(int val, int target, string id)
  {
  }

  private void OnPlayerAuth()
  {
  }

  private void OnPlayerAuthFailed()
  {
  }
}
