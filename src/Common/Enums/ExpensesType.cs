/*
 * Kinds of flat expense; invoices and payment sums key their lines by them.
 */
namespace Common.Enums;

public enum ExpensesType
{
    Rent,
    Water,
    Electricity,
    Furniture,
    Heat,
    Internet,
    Other,
    ADMINISTRATIONS,
    UTILITIES,
    DETERGENT,
    ADVERTISING,
    GAS
}
