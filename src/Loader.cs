/*
 * Scene changes go through an intermediate loading scene. Load stores the requested scene in a
 * static field and opens the Loading scene, whose controller reads it back with GetNextScene and
 * loads it. UnloadResources frees unused assets and forces a garbage collection between scenes.
 */
using System;
using UnityEngine;

public class Loader {
	public const string SCENE_MENU				= "Menu";
	public const string SCENE_GAME				= "Game";
	public const string SCENE_LOADING			= "Loading";
	public const string SCENE_SELECT_CHARACTER	= "SelectCharacter";
	public const string SCENE_TUTORIAL			= "Tutorial";
	public const string SCENE_STATISTICKS		= "Statisticks";
	public const string SCENE_ABOUT				= "About";
	public const string SCENE_ACHIVEMENTS		= "Achivements";

	//--------------------------------------
	//  STATIC
	//--------------------------------------
	private static string nextScene 			= string.Empty;
	
	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------
	
	public static void Load(string sceneName) {
		// This must be set before the level load so that the Loading scene finds its target. Each
		// call overwrites the previous request.
		nextScene = sceneName;
		
		Application.LoadLevel(SCENE_LOADING);
    }
	
	//--------------------------------------
	//  GET/SET
	//--------------------------------------
	
    public static string GetNextScene() {
        return nextScene;
    }
	
	//--------------------------------------
	//  PUBLIC METHODS :: MEMORY
	//--------------------------------------
    public static void UnloadResources() {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
