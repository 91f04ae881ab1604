/*
 * Declares asynchronous reads of Image records: one image by its Guid, or a list of images.
 */
using Welrodex.Models.ContentDatabase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Welrodex.Interfaces.ContentDatabase
{
    public interface IImageService
    {
        Task<Image> GetImageAsync(Guid imageId);
        Task<List<Image>> GetAllImagesAsync();
    }
}
