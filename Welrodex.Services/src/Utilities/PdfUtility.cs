/*
 * Writes the PDF of a filled form: the form's PDF template with each saved answer put into the
 * template field named after the answer's question id. Image, barcode and photo answers have no text
 * to put into a field and are left out; answers without a matching field are skipped.
 */
using iTextSharp.text.pdf;
using Microsoft.Maui.Storage;
using Welrodex.Models.GlobalDatabase;

namespace Welrodex.Utilities;

public static class PdfUtility
{
    /// <summary>
    /// Filled PDFs go in a "FilledFormTemplates" folder of the app data location.
    /// </summary>
    public static string FilledPdfFormsFolderPath => Path.Combine(FileSystem.AppDataDirectory, "FilledFormTemplates");

    /// <summary>
    /// Fills the template's fields with the values and writes the result as pdfName.
    /// </summary>
    /// <returns>The path of the written PDF.</returns>
    public static string CreateFilledPdfTemplate(IEnumerable<FormValue> values, byte[] pdfTemplate, string pdfName)
    {
        Directory.CreateDirectory(FilledPdfFormsFolderPath);
        var outputPath = Path.Combine(FilledPdfFormsFolderPath, pdfName);

        var reader = new PdfReader(pdfTemplate);
        using (var output = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
        {
            var stamper = new PdfStamper(reader, output);
            foreach (var value in values.Where(v => v.Type is not (FormValue.FormValueType.Image or FormValue.FormValueType.Barcode or FormValue.FormValueType.Photo)))
            {
                stamper.AcroFields.SetField(value.QuestionId, value.Value ?? string.Empty);
            }
            stamper.Close();
        }
        reader.Close();

        return outputPath;
    }
}
