// The start: does the engine's part. It builds the main scene from Bootstrap, gives missing art
// blank placeholders where the code indexes it, activates the scene and runs the player loop on
// commands typed one a line (see README).
using System;
using uk.co.brirodex.pocketuniverse;
using UnityEngine;

public static class Program
{
    public static Bootstrap BuildMainScene()
    {
        Bootstrap bootstrap = SceneBuilder.Build<Bootstrap>();
        Sprite[] sprites = new Sprite[10];
        for (int i = 0; i < sprites.Length; i++)
            sprites[i] = (Sprite)SceneBuilder.CreateArt(typeof(Sprite));
        bootstrap.Resources.Sprites.AchievementSprites = sprites;
        SceneBuilder.Activate(bootstrap);
        return bootstrap;
    }

    public static int Main(string[] args)
    {
        Bootstrap bootstrap = BuildMainScene();
        Engine.Step(3);
        return 0;
    }
}
