using UnityEngine;
using Xunit;

public class TweenTests
{
    [Fact]
    public void TextLabelTweenErasesTheOldTextThenTypesTheNewOverGameTime()
    {
        EngineLoop.Reset();
        UILabel label = new GameObject("label").AddComponent<UILabel>();
        label.text = "abc";
        TweenTextLabel.Begin(label.gameObject, 1f, "xy");

        EngineLoop.Step(0.4f);   // 5 letters in all: 0.4 of them erases two of "abc"
        Assert.Equal("a", label.text);
        EngineLoop.Step(0.4f);   // 0.8: "abc" gone, one letter of "xy" typed
        Assert.Equal("x", label.text);
        EngineLoop.Step(0.4f);
        Assert.Equal("xy", label.text);

        TweenTextLabel.Begin(label.gameObject, 0f, "now");
        Assert.Equal("now", label.text);
    }
}
