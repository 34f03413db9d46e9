/*
 * Lets every game scene be built on demand: Main calls RegisterGameScenes before loading the boot
 * scene, and it pairs each scene name with a game component type and that game's Build method.
 * RegisterGame wraps each pair in a callback for SceneManager, which creates the root and the game
 * object, adds the component and passes it to the Build method. Each Build method is declared
 * partial here and given its body in that game's own file.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One scene per game, named as UIManager.WaitForSceneLoad loads it: a root with a Canvas whose child,
/// named as the scene, carries the game's main class. Each game's own file in this folder adds the
/// objects its game finds by name or that register themselves.
/// </summary>
static partial class Program
{
    static void RegisterGameScenes()
    {
        // Scene names do not always match the Build method: "RK1" is built by BuildLC12_2, and
        // "GameR6" by BuildRT2.
        RegisterGame<TC1.Game>("GameTC", game => BuildTC1(game));
        RegisterGame<STW1.GameSpin>("GameSTW", game => BuildSTW1(game));
        RegisterGame<DC1.GameDC>("GameDC", game => BuildDC1(game));
        RegisterGame<JJ1.GameJoker>("GameJJ", game => BuildJJ1(game));
        RegisterGame<RT1.GameR>("GameR", game => BuildRT1(game));
        RegisterGame<EuropeanRoulette2.GameR>("GameR6", game => BuildRT2(game));
        RegisterGame<AB1.GameAB>("GameAB", game => BuildAB1(game));
        RegisterGame<LCT.GameLCT>("GameLC10", game => BuildLC10_1(game));
        RegisterGame<LC12.GameLC12>("GameLC12_1", game => BuildLC12_1(game));
        RegisterGame<RK1.GameRK>("RK1", game => BuildLC12_2(game));
        RegisterGame<FC1.GameFC>("GameFC", game => BuildFC1(game));
        RegisterGame<SC1.GameSC>("GameSC", game => BuildSC1(game));
        RegisterGame<HR1.GameTez>("GameTez", game => BuildHR1(game));
        RegisterGame<ABC1.GameAB>("GameABC", game => BuildABC1(game));
        RegisterGame<TFC1.GameTFC>("GameTFC1", game => BuildTFC1(game));
        RegisterGame<TWC1.Game20C>("Game20C", game => BuildTWC1(game));
        RegisterGame<ABC2.GameAB>("GameABC2", game => BuildABC2(game));
    }

    static void RegisterGame<T>(string sceneName, Action<T> build) where T : Component
    {
        // This only records the builder; nothing is created until a scene of this name is loaded.
        SceneManager.Register(sceneName, () =>
        {
            GameObject root = new GameObject("GameCanvas");
            root.AddComponent<Canvas>();
            GameObject game = new GameObject(sceneName);
            game.transform.SetParent(root.transform);
            // Marked as a placeholder, as the per-game files do with their own children, so the
            // lookups a game makes by name can be met.
            game.isPlaceholder = true;
            // The component is added after the object is parented, so the Build method receives it
            // already inside the canvas and only fills in its fields and children.
            build(game.AddComponent<T>());
        });
    }

    /// <summary>
    /// A void partial method with no body elsewhere is removed by the compiler, calls included, so
    /// that scene would hold only the bare component.
    /// </summary>
    static partial void BuildTC1(TC1.Game game);
    static partial void BuildSTW1(STW1.GameSpin game);
    static partial void BuildDC1(DC1.GameDC game);
    static partial void BuildJJ1(JJ1.GameJoker game);
    static partial void BuildRT1(RT1.GameR game);
    static partial void BuildRT2(EuropeanRoulette2.GameR game);
    static partial void BuildAB1(AB1.GameAB game);
    static partial void BuildLC10_1(LCT.GameLCT game);
    static partial void BuildLC12_1(LC12.GameLC12 game);
    static partial void BuildLC12_2(RK1.GameRK game);
    static partial void BuildFC1(FC1.GameFC game);
    static partial void BuildSC1(SC1.GameSC game);
    static partial void BuildHR1(HR1.GameTez game);
    static partial void BuildABC1(ABC1.GameAB game);
    static partial void BuildTFC1(TFC1.GameTFC game);
    static partial void BuildTWC1(TWC1.Game20C game);
    static partial void BuildABC2(ABC2.GameAB game);
}
