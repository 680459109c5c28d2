using UnityEngine;
using SciFiArsenal;
using Xunit;

public class CannonTests : GameTest
{
    [Fact]
    public void PressAndReleaseFireAShot()
    {
        Play();
        CercleCharge cercle = Get<CercleCharge>("Cercle1");
        cercle.GetDonwValue();
        Frames(9);
        cercle.GetUpValue();
        Assert.Equal("PERFECT", cercle.MessageTxt.text);
    }
}
