using System;
using Xunit;

public class ChinaIDVerifierTests
{
    // 11010519491231002X: Beijing, born 1949-12-31, weighted sum mod 11 = 2, so the check character is X.
    [Fact]
    public void ValidNumberIsExplodedIntoAreaBirthdayAndGender()
    {
        ChinaIDValidateResult r = ChinaIDVerifier.ExplodeIDNumber(" 11010519491231002X ");
        Assert.True(r.valid);
        Assert.Equal("110105", r.area);
        Assert.Equal("1949-12-31", r.birthday);
        Assert.Equal("F", r.gender);
        Assert.True(ChinaIDVerifier.CheckIDNumberValidLocal("11010519491231002x"));
    }

    [Theory]
    [InlineData("110105194912310021")]  // wrong check digit
    [InlineData("110105194913310021")]  // 13th month, right check digit
    [InlineData("990105194912310023")]  // unknown province, right check digit
    [InlineData("110105491231002")]     // 15 digits are never accepted
    [InlineData("11010519491231002A")]  // bad format
    public void InvalidNumbersAreRefused(string id)
    {
        Assert.False(ChinaIDVerifier.ExplodeIDNumber(id).valid);
        Assert.Equal(0, ChinaIDVerifier.CalcAge(id));
    }

    [Fact]
    public void AgeCountsWholeYearsUpToToday()
    {
        int expected = DateTime.Now.Year - 1949 - (DateTime.Now.Month == 12 && DateTime.Now.Day < 31 ? 1 : 0);
        Assert.Equal(expected, ChinaIDVerifier.CalcAge("11010519491231002X"));
    }
}
