/*
 * Positional record with a file's name, its total and successful row counts, and its hash.
 */
namespace BLL.DTO.ExportFiles;

public record ExportFilesCreateDTO(string FileName, int CountAll, int CountSuccessful, string Hash);
