/*
 * Looks up images in the content database, either one by id or the whole table. Each call gets its
 * own connection and returns null when none is available.
 */
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;

namespace Welrodex.Services.ContentDatabase;

public class ImageService(
    IContentDatabaseAccessService contentDatabaseAccessService)
    : IImageService
{
    private readonly IContentDatabaseAccessService _contentDatabaseAccessService =
        contentDatabaseAccessService;

    public async Task<Image?> GetImageAsync(Guid imageId)
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // Null here means no image has this id, which callers cannot tell apart from a missing
        // connection.
        var image = await db.Table<Image>()
            .FirstOrDefaultAsync(image => image.ImageId == imageId)!;

        return image;
    }

    public async Task<List<Image>?> GetAllImagesAsync()
    {
        var db = await _contentDatabaseAccessService.GetAsyncConnection();

        if (db == null)
        {
            return null;
        }

        // No filter or ordering: every stored image is returned.
        var images = await db.Table<Image>().ToListAsync();

        return images;
    }
}
