/*
 * Shared strings for animator parameters, tags and method names used with Invoke, CancelInvoke and
 * SendMessage. Each value must exactly match the method, tag or parameter it names, because those
 * calls look names up at runtime.
 */
using UnityEngine;

public static class StringsHolder {
	
	public static string death = "death";
	public static string walk = "walk";
	public static string attack = "attack";
	public static string killObject = "KillObject";
	public static string playerTag = "Player";
	public static string enemyTag = "Enemy";
	public static string obstacleTag = "Obstacle";
	/// <summary>
	/// Used as a method name, so every class invoked with it needs a method called Cooldown.
	/// </summary>
	public static string cooldown = "Cooldown";
	public static string spit = "Spit";
	public static string endedAttack = "EndedAttack";
	public static string deactivateBlackSquare = "DeactivateBlackSquare";
	public static string emptyString = string.Empty;
	public static string activate = "Activate";
	public static string playerObjectTag = "PlayerObject";
	public static string spawnOneBug = "SpawnOneBug";
	public static string spawnOneArmoredBug = "SpawnOneArmoredBug";
	public static string spawnOneSpikedBug = "SpawnOneSpikedBug";
	public static string replaceDead = "ReplaceDead";
	public static string waitForFree = "WaitForFree";
	public static string canAttackString = "CanAttack";
	public static string checkIfReachedTarget = "CheckIfReachedTarget";
	public static string takeDamage = "TakeDamage";
	public static string returnGroup = "ReturnGroup";
	public static string updateMinimap = "UpdateMinimap";
}
