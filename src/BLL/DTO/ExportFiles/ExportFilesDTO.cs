/*
 * Read model of a stored file: key, name, total and successful row counts, and hash.
 */
namespace BLL.DTO.ExportFiles;

public class ExportFilesDTO
{
    public int Id { get; set; }
    public string? FileName { get; set; }
    public int CountAll { get; set; }
    public int CountSuccessful { get; set; }
    public string? Hash { get; set; }
}
