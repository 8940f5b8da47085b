/*
 * Opens the parental gate from the settings button or the buy button, answers its multiplication
 * and checks which scene loads.
 */
using UnityEngine;
using Xunit;

public class GateTests : GameTest {
  const string gate = "The Game/Camera/2. Parental control";

  [Fact]
  public void TheRightAnswerOpensTheSettings() {
    Do("send The Game/Camera/Settings Button ShowParental", "wait 1");
    Near(0, Position(gate).y);
    Assert.Matches(@"^\d x \d = \?$", Text(gate));
    AnswerGate(true);
    Do("wait 0.1");
    Assert.Equal("Settings", Application.loadedLevelName);
  }

  [Fact]
  public void TheRightAnswerOpensTheStore() {
    Do("send The Game/Camera/1. Locked screen/Buy Button ShowParental", "wait 1");
    AnswerGate(true);
    Do("wait 0.1");
    Assert.Equal("IAP", Application.loadedLevelName);
  }

  [Fact]
  public void AWrongAnswerSendsTheGateAwayAndLoadsNothing() {
    Do("send The Game/Camera/Settings Button ShowParental", "wait 1");
    AnswerGate(false);
    // Two more key touches after the wrong answer must still load no scene, and the gate ends back
    // up at y 38.
    Do("wait 1", "touch " + gate + "/1", "touch " + gate + "/1", "wait 0.1");
    Near(38, Position(gate).y);
    Assert.Equal("Game", Application.loadedLevelName);
  }
}
