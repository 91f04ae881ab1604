/*
 * Member names are bare lower-case extensions, so ToString() on pdf gives pdf, without a dot.
 */
namespace WELRODEX.Data.Models
{
    public enum FileExtension
    {
        mp4,
        gif,
        jpg, 
        jpeg,
        png,
        mp3,
        pdf,
        txt,
        dpk,
        html,
        xlsx,
        docx,
        zip,
        trb

    }


}
