/*
 * Gives each test a fresh Game scene, captured console output and helpers that drive the engine by
 * command strings and read back transforms and components by scene path. Do feeds commands to
 * Host.Execute one by one, GoTo combines a purchase with swipes to reach a place, and the read
 * helpers resolve a path through Host.Find. The console writer and the static flags reset here are
 * process wide, so tests run in parallel would share them; the assembly attribute turns parallel
 * runs off.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
  readonly TextWriter console = Console.Out;
  readonly StringWriter output = new StringWriter();

  protected GameTest() {
    Console.SetOut(output);
    CanOpenUrl.installedSchemes.Clear();
    IAP.takesPaymentsInTests = false;
    Scenes.Register();
    Load("Game");
  }

  public void Dispose() {
    Console.SetOut(console);
  }

  protected static void Load(string scene) {
    Engine.Start(scene);
  }

  protected static void Do(params string[] commands) {
    foreach (string command in commands) {
      Host.Execute(command);
    }
  }

  /// <summary>
  /// Places from 2 on are reached only after a purchase in the IAP scene with payments allowed;
  /// CameraTests expects the Game scene to be loaded again afterwards.
  /// </summary>
  protected static void GoTo(int place) {
    if (place >= 2) {
      IAP.takesPaymentsInTests = true;
      Load("IAP");
      Do("send Store Purchase", "wait 0.1");
    }
    for (int i = 0; i < place; i++) {
      Do("swipe right", "wait 1.2");
    }
  }

  protected string Output => output.ToString();

  protected int Count(string line) {
    return Output.Split(Environment.NewLine).Count(printed => printed == line);
  }

  protected static Transform Part(string path) => Host.Find(path).transform;

  protected static Vector3 Position(string path) => Part(path).position;

  protected static float Rotation(string path) => Part(path).rotation.eulerAngles.z;

  protected static string Clip(string path) => Part(path).GetComponent<tk2dSpriteAnimator>().CurrentClip;

  protected static bool Bool(string path, string name) => Part(path).GetComponent<Animator>().bools[name];

  protected static bool Emits(string path) => Part(path).GetComponent<ParticlePlayground.PlaygroundParticlesC>().emit;

  protected static bool Active(string path) => Part(path).gameObject.activeInHierarchy;

  protected static string Text(string path) => Part(path).GetComponent<TextMesh>().text;

  protected static void Near(float expected, float actual) {
    Assert.InRange(actual, expected - 0.02f, expected + 0.02f);
  }

  protected static void AnswerGate(bool right) {
    const string gate = "The Game/Camera/2. Parental control";
    Match question = Regex.Match(Text(gate), @"(\d+) x (\d+)");
    string answer = (int.Parse(question.Groups[1].Value) * int.Parse(question.Groups[2].Value)).ToString();
    if (!right) {
      // Makes the right answer wrong by changing only its last digit, keeping the length: 56
      // becomes 57 and 9 becomes 0.
      answer = answer.Substring(0, answer.Length - 1) + (answer[^1] == '9' ? '0' : (char)(answer[^1] + 1));
    }
    foreach (char key in answer) {
      Do("touch " + gate + "/" + key);
    }
  }
}
