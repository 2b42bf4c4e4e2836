/*
 * Positional record carrying the input for recording one expense on a flat.
 */
using Common.Enums;

namespace BLL.DTO.Expenses;

public record ExpensesCreateDTO(ExpensesType Type, ExpensesStatus Status, DateTime CreateTime, decimal? Value, string? AccountNumber, int FlatId);
