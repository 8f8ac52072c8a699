// Stand-in for a MongoDB server: query filters. Equality on a (dotted) path, reaching into arrays, and the
// operators $eq, $ne, $gt, $gte, $lt, $lte, $in, $nin, $exists, $regex (and regular-expression values),
// $elemMatch, $not, $and, $or, $nor. Values compare in BSON's order; range operators compare only values
// of the same kind (numbers across their types, dates with dates, strings with strings).
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MongoStandIn
{
    public static class QueryMatcher
    {
        public static bool Matches(BsonDocument document, BsonDocument filter)
        {
            foreach (var element in filter)
            {
                switch (element.Name)
                {
                    case "$and":
                        if (!element.Value.AsBsonArray.All(f => Matches(document, f.AsBsonDocument))) return false;
                        break;
                    case "$or":
                        if (!element.Value.AsBsonArray.Any(f => Matches(document, f.AsBsonDocument))) return false;
                        break;
                    case "$nor":
                        if (element.Value.AsBsonArray.Any(f => Matches(document, f.AsBsonDocument))) return false;
                        break;
                    default:
                        if (element.Name.StartsWith("$")) throw new NotSupportedException("unknown top level operator: " + element.Name);
                        if (!MatchesCondition(Values(document, element.Name), element.Value)) return false;
                        break;
                }
            }
            return true;
        }

        // The values found at a dotted path; a step over an array goes into each of its documents.
        public static List<BsonValue> Values(BsonValue value, string path)
        {
            var found = new List<BsonValue> { value };
            foreach (string step in path.Split('.'))
            {
                var next = new List<BsonValue>();
                foreach (var item in found)
                {
                    if (item is BsonDocument document && document.Contains(step)) next.Add(document[step]);
                    else if (item is BsonArray array)
                    {
                        // A numeric step such as the 0 in a.0 is looked up only as a field name
                        // inside array elements, so it never selects an array position. A real
                        // server would read the element at index 0.
                        foreach (var element in array.OfType<BsonDocument>().Where(d => d.Contains(step))) next.Add(element[step]);
                    }
                }
                found = next;
            }
            return found;
        }

        private static bool MatchesCondition(List<BsonValue> values, BsonValue condition)
        {
            if (condition is BsonDocument operators && operators.ElementCount > 0 && operators.GetElement(0).Name.StartsWith("$"))
            {
                return operators.All(o => MatchesOperator(values, o.Name, o.Value, operators));
            }
            if (condition is BsonRegularExpression regex) return MatchesRegex(values, regex);
            return EqualsAny(values, condition);
        }

        private static bool MatchesOperator(List<BsonValue> values, string name, BsonValue argument, BsonDocument operators)
        {
            switch (name)
            {
                case "$eq": return EqualsAny(values, argument);
                case "$ne": return !EqualsAny(values, argument);
                case "$gt": return Expanded(values).Any(v => Comparable(v, argument) && v.CompareTo(argument) > 0);
                case "$gte": return Expanded(values).Any(v => Comparable(v, argument) && v.CompareTo(argument) >= 0);
                case "$lt": return Expanded(values).Any(v => Comparable(v, argument) && v.CompareTo(argument) < 0);
                case "$lte": return Expanded(values).Any(v => Comparable(v, argument) && v.CompareTo(argument) <= 0);
                case "$in": return argument.AsBsonArray.Any(a => a is BsonRegularExpression r ? MatchesRegex(values, r) : EqualsAny(values, a));
                case "$nin": return !argument.AsBsonArray.Any(a => a is BsonRegularExpression r ? MatchesRegex(values, r) : EqualsAny(values, a));
                case "$exists": return values.Count > 0 == argument.ToBoolean();
                case "$not": return !MatchesCondition(values, argument);
                // $options on its own counts as satisfied here, whereas a real server rejects
                // $options that comes without $regex.
                case "$options": return true;
                case "$regex":
                    var regex = argument as BsonRegularExpression
                        ?? new BsonRegularExpression(argument.AsString, operators.GetValue("$options", "").AsString);
                    return MatchesRegex(values, regex);
                case "$elemMatch":
                    var sub = argument.AsBsonDocument;
                    bool onValues = sub.ElementCount > 0 && sub.GetElement(0).Name.StartsWith("$") && sub.GetElement(0).Name != "$and" && sub.GetElement(0).Name != "$or" && sub.GetElement(0).Name != "$nor";
                    return values.OfType<BsonArray>().Any(array => array.Any(element => onValues
                        ? MatchesCondition(new List<BsonValue> { element }, sub)
                        : element is BsonDocument d && Matches(d, sub)));
                default:
                    throw new NotSupportedException("unknown operator: " + name);
            }
        }

        private static IEnumerable<BsonValue> Expanded(List<BsonValue> values)
        {
            foreach (var value in values)
            {
                yield return value;
                if (value is BsonArray array)
                {
                    foreach (var element in array) yield return element;
                }
            }
        }

        private static bool EqualsAny(List<BsonValue> values, BsonValue wanted)
        {
            if (values.Count == 0) return wanted.IsBsonNull;
            return Expanded(values).Any(v => Comparable(v, wanted) && v.CompareTo(wanted) == 0);
        }

        private static bool MatchesRegex(List<BsonValue> values, BsonRegularExpression regex)
        {
            var options = RegexOptions.None;
            if (regex.Options.Contains("i")) options |= RegexOptions.IgnoreCase;
            if (regex.Options.Contains("m")) options |= RegexOptions.Multiline;
            if (regex.Options.Contains("s")) options |= RegexOptions.Singleline;
            if (regex.Options.Contains("x")) options |= RegexOptions.IgnorePatternWhitespace;
            // Patterns run on .NET's Regex engine, not on the server's PCRE, so syntax that only
            // one of the two supports can match differently.
            return Expanded(values).Any(v => v.IsString && Regex.IsMatch(v.AsString, regex.Pattern, options));
        }

        // Values of one kind in BSON's order: numbers of any type together, strings together, and so on.
        private static bool Comparable(BsonValue a, BsonValue b)
        {
            return Kind(a) == Kind(b);
        }

        private static int Kind(BsonValue value)
        {
            switch (value.BsonType)
            {
                case BsonType.Null:
                case BsonType.Undefined: return 2;
                case BsonType.Int32:
                case BsonType.Int64:
                case BsonType.Double:
                case BsonType.Decimal128: return 3;
                case BsonType.String:
                case BsonType.Symbol: return 4;
                default: return 10 + (int)value.BsonType;
            }
        }
    }
}
