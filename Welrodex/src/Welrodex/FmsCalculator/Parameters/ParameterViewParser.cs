/*
 * Turns one JSON parameter definition into a typed parameter view (slider, time, picker or
 * segmented control) for the calculator. ParseParameter reads the "type" field and hands the token
 * to a per-type builder. Each builder fills its view from shared field helpers such as ParseId,
 * ParseTitle, ParseChartColor and ParseChoices. Required fields that are missing or empty raise
 * ParameterParseException carrying the offending token. Optional fields get defaults instead.
 */
using Newtonsoft.Json.Linq;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Exceptions;
using Microsoft.Maui.Graphics;

namespace Welrodex.FmsCalculator.Parameters;

public static class ParameterViewParser
{
    /// <summary>
    /// Entry point for a single parameter token; the "type" field is required and is lower-cased
    /// first, so "Slider" and "SLIDER" both select the slider builder.
    /// </summary>
    public static ParameterView ParseParameter(JToken token)
    {
        JToken? type = token.SelectToken("type") ?? throw new ParameterParseException($"No type value found for token: {token}");
        
        string typeValue = type.Value<string>()?.ToLower();

        // Any type outside the four listed cases fails with the lower-cased type text in the
        // message.
        return type.Value<string>()?.ToLower() switch
        {
            "slider" => ParseSliderParameter(token),
            "time" => ParseTimeParameter(token),
            "picker" => ParsePickerParameter(token),
            "segment" => ParseSegmentParameter(token),
            _ => throw new ParameterParseException($"The type value of {typeValue} is not supported for token: {token}")
        };
    }

    /// <summary>
    /// Slider parameters require step, max and min, and each is read as a double; a missing one
    /// throws before the view is built.
    /// </summary>
    private static SliderParameterView ParseSliderParameter(JToken token)
    {
        SliderParameterView view = new SliderParameterView(ParseTitle(token), ParseDescription(token))
        {
            Id = ParseId(token),
            StepValue = (token.SelectToken("step") ?? throw new ParameterParseException($"No step value found for token: {token}")).Value<double>(),
            Maximum = (token.SelectToken("max") ?? throw new ParameterParseException($"No max value found for token: {token}")).Value<double>(),
            Minimum = (token.SelectToken("min") ?? throw new ParameterParseException($"No min value found for token: {token}")).Value<double>(),
            Expression = token.SelectToken("validationFormat")?.Value<string>() ?? string.Empty,
            FactorLabel = ParseFactorLabel(token),
            ChartColor = ParseChartColor(token),
            Calculation = ParseCalculation(token),
            TutorialPageSource = ParseTutorial(token)
        };

        return view;
    }

    /// <summary>
    /// Time parameters have no required numeric bounds; when "max" is absent, Maximum is set to -1.
    /// </summary>
    private static TimeParameterView ParseTimeParameter(JToken token)
    {
        TimeParameterView view = new TimeParameterView(ParseTitle(token), ParseDescription(token))
        {
            Id = ParseId(token),
            FactorLabel = ParseFactorLabel(token),
            Maximum = token.SelectToken("max")?.Value<int>() ?? -1,
            ChartColor = ParseChartColor(token),
            Calculation = ParseCalculation(token),
            TutorialPageSource = ParseTutorial(token)
        };

        return view;
    }

    /// <summary>
    /// Segmented views take their choices through the constructor; unlike sliders and time views,
    /// they set no Calculation.
    /// </summary>
    private static SegmentedParameterView ParseSegmentParameter(JToken token)
    {
        SegmentedParameterView view = new SegmentedParameterView(ParseTitle(token), ParseDescription(token), ParseChoices(token))
        {
            Id = ParseId(token),
            FactorLabel = ParseFactorLabel(token),
            ChartColor = ParseChartColor(token),
            TutorialPageSource = ParseTutorial(token)
        };

        return view;
    }

    /// <summary>
    /// Picker views need a "pickerTitle" key in addition to choices, and they also set no
    /// Calculation.
    /// </summary>
    private static PickerParameterView ParsePickerParameter(JToken token)
    {
        PickerParameterView view = new PickerParameterView(ParseTitle(token), ParseDescription(token), ParseChoices(token))
        {
            Id = ParseId(token),
            FactorLabel = ParseFactorLabel(token),
            ChartColor = ParseChartColor(token),
            PickerTitle = ParsePickerTitle(token),
            TutorialPageSource = ParseTutorial(token)
        };

        return view;
    }

    /// <summary>
    /// The id may be a JSON number or a numeric string, because the token is read as a string and
    /// then parsed. For example, 7 and "7" both give 7, while "abc" or a missing id throws.
    /// </summary>
    private static int ParseId(JToken token)
    {
        JToken id = token.SelectToken("id");

        int parsed = 1;
        
        if (id == null || !int.TryParse(id.Value<string>(), out parsed))
        {
            throw new ParameterParseException($"No id integer value found for token: {token}");
        }

        return parsed;
    }

    /// <summary>
    /// Title, description, factorLabel and tutorial follow the same rule: the field must exist and
    /// be non-empty, or parsing stops with an exception.
    /// </summary>
    private static string ParseTitle(JToken token)
    {
        JToken title = token.SelectToken("title");

        string titleValue = title?.Value<string>();
        
        if (string.IsNullOrEmpty(titleValue))
        {
            throw new ParameterParseException($"No title value found for token: {token}");
        }

        return titleValue;
    }
    
    private static string ParseDescription(JToken token)
    {
        JToken desc = token.SelectToken("description");

        string descValue = desc?.Value<string>();
        
        if (string.IsNullOrEmpty(descValue))
        {
            throw new ParameterParseException($"No description value found for token: {token}");
        }

        return descValue;
    }
    
    private static string ParseFactorLabel(JToken token)
    {
        JToken factorLabel = token.SelectToken("factorLabel");

        string factorLabelValue = factorLabel?.Value<string>();
        
        if (string.IsNullOrEmpty(factorLabelValue))
        {
            throw new ParameterParseException($"No factorLabel value found for token: {token}");
        }

        return factorLabelValue;
    }
    
    private static string ParseTutorial(JToken token)
    {
        JToken factorLabel = token.SelectToken("tutorial");

        string factorLabelValue = factorLabel?.Value<string>();
        
        if (string.IsNullOrEmpty(factorLabelValue))
        {
            throw new ParameterParseException($"No tutorial value found for token: {token}");
        }

        return factorLabelValue;
    }

    /// <summary>
    /// Accepts two colour forms: hex, as "#RRGGBB", or CSS-style "rgb(r,g,b)" and "rgba(r,g,b,a)".
    /// </summary>
    private static Color ParseChartColor(JToken token)
    {
        JToken chartColor = token.SelectToken("chartColor") ?? throw new ParameterParseException($"No chartColor value found for token: {token}");
        string chartColorValue = chartColor.Value<string>();

        // For hex input, "ff" is put after the '#' so the colour is fully opaque ARGB. For
        // example, "#336699" becomes "#ff336699".
        if (chartColorValue != null && chartColorValue.StartsWith('#'))
        {
            var cutOut = chartColorValue.Split('#');
            return Color.FromArgb("#ff"+cutOut[1]);
        }

        // Splitting on the function names, commas and ")" leaves only the number parts. For
        // example, "rgba(10,20,30,128)" gives ["10","20","30","128"].
        string[] split = chartColorValue?.Split(new string[] { "rgb(", "rgba(", ",", ")" }, StringSplitOptions.RemoveEmptyEntries);

        if (split == null)
        {
            throw new ParameterParseException($"Invalid color value found for token: {token}");
        }

        // Three parts map to an opaque RGB colour, and four or more use the fourth as the integer
        // alpha. Each part goes through int.Parse, so non-numeric text throws FormatException, not
        // ParameterParseException.
        if (split.Length <= 3)
        {
            return Color.FromRgb(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]));
        }
        
        return Color.FromRgba(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]), int.Parse(split[3]));
    }

    /// <summary>
    /// The calculation is optional; when it is missing or empty, the expression defaults to "x".
    /// </summary>
    private static string ParseCalculation(JToken token)
    {
        JToken factorLabel = token.SelectToken("calculation");

        string factorLabelValue = factorLabel?.Value<string>();
        
        if (!string.IsNullOrEmpty(factorLabelValue))
        {
            return factorLabelValue;
        }

        return "x";
    }

    /// <summary>
    /// A missing or null "pickerTitle" throws, but a present blank or whitespace-only title falls
    /// back to "Choose an option".
    /// </summary>
    private static string ParsePickerTitle(JToken token)
    {
        var pickerTitle = token.SelectToken("pickerTitle")?.Value<string>();
        
        if (pickerTitle == null)
        {
            throw new ParameterParseException($"No picker title found for token: {token}");
        }

        if (!string.IsNullOrWhiteSpace(pickerTitle))
        {
            return pickerTitle;
        }

        return "Choose an option";
    }

    /// <summary>
    /// The "choices" key is required, but an empty array yields an empty list. Each entry needs
    /// non-empty "text" and a "value" token, and the value is converted to double.
    /// </summary>
    private static List<ChoiceValue> ParseChoices(JToken token)
    {
        var choices = token.SelectToken("choices");

        if (choices == null)
        {
            throw new ParameterParseException($"No choices value found for token: {token}");
        }

        List<ChoiceValue> choiceValues = new List<ChoiceValue>();
        
        foreach (var item in choices)
        {
            var textValue = item.SelectToken("text")?.Value<string>();
            
            if (string.IsNullOrEmpty(textValue))
            {
                throw new ParameterParseException($"No text value found for a choice value in token: {token}");
            }

            var valueValue = item.SelectToken("value");

            if (valueValue == null)
            {
                throw new ParameterParseException($"No or empty 'value' value found for a choice value in token: {token}");
            }

            double valueVal = valueValue.Value<double>();
            
            choiceValues.Add(new ChoiceValue(textValue, valueVal));
        }

        return choiceValues;
    }
}
