/*
 * Builds a matcher from JSON that holds pay grades, cycle ranges, parameter definitions and
 * optional named value references, then tests a pay grade and cycle against it. FromJsonData is
 * the only way to create one: it fills the private lists first, then resolves value getters by
 * parameter id against the already parsed parameters. Rebuild swaps each parameter for its copy
 * and repoints value getters, so the dictionary and the list keep referring to the same instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welrodex.FmsCalculator.Components;
using Welrodex.FmsCalculator.Enums;
using Welrodex.FmsCalculator.Models;
using Newtonsoft.Json.Linq;

namespace Welrodex.FmsCalculator.Parameters {

public class ParameterGroupMatch {
    
    public string DataFileName { get; set; } = null!;

    public Dictionary<string, ParameterView> ValueGetters { get; } = new();
    
    private readonly List<CycleRange> _cycleRanges = new();
    private readonly List<FmsPayGrade> _payGrades = new();
    private readonly List<ParameterView> _parameters = new();

    private ParameterGroupMatch() { }

    /// <summary>
    /// Returns null when the input or any of paygrades, cycleRanges or parameters is missing; an
    /// empty pay grade string throws, while other unknown grades become E0.
    /// </summary>
    public static ParameterGroupMatch? FromJsonData(dynamic parameterJsonData) {
        if (parameterJsonData == null) { return null; }
        
        JContainer? payGrades = parameterJsonData.paygrades;
        JContainer? cycleRanges = parameterJsonData.cycleRanges;
        JContainer? parameters = parameterJsonData.parameters;

        if (payGrades == null || cycleRanges == null || parameters == null) { return null; }

        // Parse jsonData into useable formats
        
        ParameterGroupMatch match = new ParameterGroupMatch();
        
        // Import Pay Grades
        foreach (JToken payGrade in payGrades) {
            FmsPayGrade parsedPayGrade = ParsePaygrade(payGrade.ToString());
            match._payGrades.Add(parsedPayGrade);
        }
        
        // Import Cycle Ranges
        foreach (JToken cycleRange in cycleRanges) {
            JToken? minValueToken = cycleRange.SelectToken("min");
            JToken? maxValueToken = cycleRange.SelectToken("max");

            // A missing min or max key gives -1, which CycleRange treats as unbounded; for
            // example, {"min": 3} matches cycle 3 and above.
            CycleRange cycleMinMaxRange = new CycleRange { 
                Min = minValueToken != null ? minValueToken.Value<int>() : -1,
                Max = maxValueToken != null ? maxValueToken.Value<int>() : -1,
            };
            match._cycleRanges.Add(cycleMinMaxRange);
        }
        
        // Import Parameters
        foreach (JToken par in parameters) {
            ParameterView parameter = ParameterViewParser.ParseParameter(par);
            match._parameters.Add(parameter);
        }
        
        // Possible Value Getters
        match.ParseValueGetter(parameterJsonData.values, "pma");
        match.ParseValueGetter(parameterJsonData.values, "sip");
        match.ParseValueGetter(parameterJsonData.values, "education");
        match.ParseValueGetter(parameterJsonData.values, "individualAugmentee");
        
        
        return match;
    }
    
    private void ParseValueGetter(JToken valuesToken, string valueName) {
        if (valuesToken is null || !valuesToken.HasValues) { return; }

        JToken? parValue = valuesToken.SelectToken(valueName);
        if (parValue == null) { return; }

        int parId = parValue.Value<int>(); 
        var par = _parameters.FirstOrDefault(x => x.Id == parId);
        
        if (par != null) {
            ValueGetters.Add(valueName, par);
        }
    }

    /// <summary>
    /// Needs the grade to be listed and at least one range to contain the cycle, so a match with no
    /// ranges is never true.
    /// </summary>
    public bool IsMatch(FmsPayGrade paygrade, int cycle) {
        return _payGrades.Contains(paygrade) && _cycleRanges.Any(range => range.IsMatch(cycle));
    }

    /// <summary>
    /// Only the first range that contains specificCycle is used, and the record's cycle must fall
    /// in that same range; for example, with ranges [1,5] and [6,∞) and specificCycle 7, a record
    /// cycle of 9 passes and 4 fails.
    /// </summary>
    public bool IsMatch(FmsCutRecord record, int specificCycle) {

        // Zero or negative cycles never match, even against a range with no lower bound.
        if (specificCycle <= 0) { return false; }

        CycleRange? foundCycleRange = _cycleRanges.FirstOrDefault(range => range.IsMatch(specificCycle));
        return foundCycleRange is not null && foundCycleRange.IsMatch(record.Cycle);
    }

    public void Rebuild() {
        for (var i = 0; i < _parameters.Count; i++) {
            // The entry is replaced with what MakeCopy returns, so getters still holding the old
            // instance are found by Id below and redirected.
            _parameters[i] = _parameters[i].MakeCopy();
            
            //now update any value getters that reference this one
            var matchingKeys = this.ValueGetters.Where(x => x.Value.Id == _parameters[i].Id).Select(x => x.Key).ToList();
            foreach (var matchingKey in matchingKeys) {
                ValueGetters[matchingKey] = _parameters[i];
            }
            
        }
    }

    /// <summary>
    /// Enum.TryParse also accepts numeric text.
    /// </summary>
    private static FmsPayGrade ParsePaygrade(string? str) {
        
        if (string.IsNullOrEmpty(str)) {
            throw new EnumerationParseException("Failed to parse pay grade due to a null or empty string");
        }
        
        if (Enum.TryParse(str, out FmsPayGrade paygrade)) {
            return paygrade;
        }

        return FmsPayGrade.E0;
    }
    
    public override string ToString() {
        var payGradesStr  = string.Join(", ", _payGrades.Select(p => p.ToString()));
        var cyclesStr = string.Join(", ", _cycleRanges.Select(c => c.ToString()));
                
        return $"Parameter Match for {payGradesStr} Pay Grades and {cyclesStr} cycles";
    }

    /// <summary>
    /// Returns a new array, so replacing entries in it leaves this match's list unchanged.
    /// </summary>
    public ParameterView[] ToArray() { return _parameters.ToArray(); }
}

public class EnumerationParseException : Exception {
    public EnumerationParseException(string message) : base(message) { }
}
}
