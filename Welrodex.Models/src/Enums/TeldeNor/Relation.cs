/*
 * Numbers two relation degrees from 1; default zero matches neither.
 */
namespace Welrodex.Models.Enums.TeldeNor;

public enum Relation
{
    Most = 1,
    Some = 2
}
