/*
 * Declares Video record access in paired synchronous and asynchronous forms: lookup by id,
 * listing, add-or-update and delete. Two members are asynchronous only: lookup by source string,
 * and a nullable link id for a video.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;


namespace Welrodex.Interfaces
{
    public interface IVideoService
    {
        Video GetVideo(Guid targetVideoId);

        Task<Video> GetVideoAsync(Guid targetVideoId);

        Task<Video> GetVideoBySourceAsync(string targetSource);
        List<Video> GetAllVideos();
        Task<List<Video>> GetAllVideosAsync();
        void AddUpdateVideo(Video video);
        Task AddUpdateVideoAsync(Video video);
        void DeleteVideo(Guid videoId);
        Task DeleteVideoAsync(Guid videoId);

        Task<Guid?> GetLinkIdByVideoIdAsync(Guid videoId);
    }
}
