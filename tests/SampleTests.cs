/*
 * The sample scene: RotateMesh, FillValueNumber, DropdownSample and the two input validators.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SampleTests : Play
{
    [Fact]
    public void RotateMeshTurnsItsObject()
    {
        Load(2);
        Engine.Frames(30);
        Assert.NotEqual(Quaternion.identity, GameObject.Find("RotatingMesh").transform.rotation);
    }

    [Fact]
    public void FillValueNumberShowsARoundedPercentage()
    {
        Load(2);
        // A fill of 0.456 is 45.6 percent, which is shown rounded as "46".
        Find<Image>("FillImage").fillAmount = 0.456f;
        Engine.Frame();
        Assert.Equal("46", Find<Text>("FillText").text);
    }

    [Fact]
    public void DropdownSampleWritesBothValuesOrTheError()
    {
        Load(2);
        var sample = Active<DropdownSample>();
        var label = Find<TextMeshProUGUI>("Label");
        // With neither dropdown changed, the button writes the error. After values 1 and 2 are
        // set, it writes both values.
        Click(sample.OnButtonClick);
        Assert.Equal("Error: Please make a selection", label.text);

        Find<TMP_Dropdown>("Dropdown").value = 1;
        Find<TMP_Dropdown>("DropdownWithPlaceholder").value = 2;
        Click(sample.OnButtonClick);
        Assert.Equal("Selected values:\n1 - 2", label.text);
    }

    /// <summary>
    /// Each character goes through Append, and so through the field's validator. The field keeps
    /// its text between calls within one test.
    /// </summary>
    private static string Type(string field, string chars)
    {
        var input = Find<TMP_InputField>(field);
        foreach (char ch in chars)
        {
            input.Append(ch);
        }
        return input.text;
    }

    [Fact]
    public void ValidatorsKeepDigitsAndBuildAPhoneNumber()
    {
        Load(2);
        // Letters and the dot are dropped.
        Assert.Equal("123", Type("DigitInput", "1a2.3"));
        // "12x" gives "(12", with the x dropped and a parenthesis added before the first digit.
        // The next eight digits complete the number, and a further "5" leaves it unchanged.
        Assert.Equal("(12", Type("PhoneInput", "12x"));
        Assert.Equal("(123) 456-7890", Type("PhoneInput", "34567890"));
        Assert.Equal("(123) 456-7890", Type("PhoneInput", "5"));
    }
}
