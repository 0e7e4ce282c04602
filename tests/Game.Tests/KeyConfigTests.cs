using UnityEngine;
using Xunit;

public class KeyConfigTests
{
    [Fact]
    public void DefaultsAnswerRebindingSurvivesARestartAndKeyInitRestores()
    {
        TestGame.Fresh();
        InitializeManager.Init();
        var seen = new System.Collections.Generic.List<string>();
        var probe = new GameObject("probe").AddComponent<ButtonProbe>();
        probe.seen = seen;
        TestGame.Press(KeyCode.Z);
        TestGame.Press(KeyCode.Joystick1Button1);
        TestGame.Press(KeyCode.C);
        TestGame.Press(KeyCode.Escape);
        TestGame.Press(KeyCode.Joystick1Button7);
        Assert.Equal(new[] { "A", "B", "L", "X", "START", "START" }, seen);

        cInput.ChangeKey("A", "Space", "Joystick1Button3");
        TestGame.Restart();
        InitializeManager.Init();
        Assert.Equal("Space", cInput.GetText("A", 1));
        Assert.Equal("Joystick1Button3", cInput.GetText(0, 2));
        seen.Clear();
        probe = new GameObject("probe").AddComponent<ButtonProbe>();
        probe.seen = seen;
        TestGame.Press(KeyCode.Space);
        TestGame.Press(KeyCode.Z);
        Assert.Equal(new[] { "A" }, seen);

        KeyConfig.keyInit();
        Assert.Equal("Z", cInput.GetText("A", 1));
        Assert.Equal("Joystick1Button0", cInput.GetText("A", 2));
    }

    class ButtonProbe : MonoBehaviour
    {
        public System.Collections.Generic.List<string> seen;
        void Update()
        {
            foreach (string key in new[] { "A", "B", "L", "X", "START" })
                if (KeyConfig.GetButtonDown(key)) seen.Add(key);
        }
    }
}
