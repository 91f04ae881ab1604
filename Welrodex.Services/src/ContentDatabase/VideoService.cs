/*
 * Reads and writes Video rows in the content SQLite database and answers lookups by id, by source
 * string, and from a video to a link. Each method asks the injected access service for a
 * connection on every call and does nothing more when it gets null: readers return null, and
 * writers and deletes return without change. Most operations come in a synchronous form and an
 * async form with the same logic.
 */
using Welrodex.Exceptions;
using Welrodex.Interfaces;
using Welrodex.Interfaces.ContentDatabase;
using Welrodex.Models.ContentDatabase;
using SQLite;

namespace Welrodex.Services.ContentDatabase;

public class VideoService : IVideoService
{
    /// <summary>
    /// Only source of connections; none is cached here, so each call sees whatever connection the
    /// service currently supplies.
    /// </summary>
    private IContentDatabaseAccessService _contentDatabaseAccessService;

    public VideoService(IContentDatabaseAccessService contentDatabaseAccessService)
    {
        _contentDatabaseAccessService = contentDatabaseAccessService;
    }
    
    public Video GetVideo(Guid targetVideoId)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        // The null-conditional makes a missing connection and a missing row both give null.
        var targetVideo = connection?.Table<Video>().FirstOrDefault(x => x.VideoId == targetVideoId);
        
        return targetVideo;
    }
    
    public async Task<Video> GetVideoAsync(Guid targetVideoId)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return (null);
        }
        var targetVideo = await connection.Table<Video>().FirstOrDefaultAsync(x => x.VideoId == targetVideoId);
        
        return targetVideo;
    }

    /// <summary>
    /// Returns null for a null source or no connection; otherwise it loads every video and compares
    /// in memory, not in SQL.
    /// </summary>
    public async Task<Video> GetVideoBySourceAsync(string targetSource)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null || targetSource == null)
        {
            return (null);
        }
        var allVideos = await connection.Table<Video>().ToListAsync();
        Video returnVideo = null;
        foreach (var video in allVideos)
        {
            if (video.VideoSource != null)
            {
                // Sources with this scheme are rewritten by UrlToS3Key before the comparison, so a
                // caller passing the converted key still matches; the new value lives only on the
                // loaded object and is not saved here.
                if (video.VideoSource.StartsWith("emcms://"))
                {
                    video.VideoSource = Utilities.UrlToS3KeyUtility.UrlToS3Key(video.VideoSource);
                }

                if (video.VideoSource == targetSource)
                {
                    // The loop does not stop at a match, so if several videos match, the last one
                    // in list order is returned.
                    returnVideo = video;
                }
            }
        }

        return returnVideo;
    }
    
    public List<Video> GetAllVideos()
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        // Null means no connection; an empty table gives an empty list.
        var allVideos = connection?.Table<Video>().ToList();
        
        return allVideos;
    }
    
    public async Task<List<Video>> GetAllVideosAsync()
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return (null);
        }
        var allVideos = await connection.Table<Video>().ToListAsync();
        
        return allVideos;
    }
    
    public void AddUpdateVideo(Video video)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        if (connection == null)
        {
            return;
        }
        
        // An existing row with the same VideoId selects Update; otherwise the video is inserted.
        var existingVideo = connection.Table<Video>().FirstOrDefault(x => x.VideoId == video.VideoId);

        if (existingVideo != null)
        {
            connection.Update(video);
        }
        else
        {
            connection.Insert(video);
        }
    }
    
    public async Task AddUpdateVideoAsync(Video video)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return;
        }
        
        var existingVideo = await connection.Table<Video>().FirstOrDefaultAsync(x => x.VideoId == video.VideoId);

        if (existingVideo != null)
        {
            await connection.UpdateAsync(video);
        }
        else
        {
            await connection.InsertAsync(video);
        }
    }
    
    public void DeleteVideo(Guid videoId)
    {
        var connection = _contentDatabaseAccessService.GetConnection();
        // A missing connection or an unknown id leaves the table untouched.
        var targetVideo = connection?.Table<Video>().FirstOrDefault(x => x.VideoId == videoId);
        
        if (targetVideo != null) connection?.Delete(targetVideo);
    }
    
    public async Task DeleteVideoAsync(Guid videoId)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return;
        }
        
        var targetVideo = await connection.Table<Video>().FirstOrDefaultAsync(x => x.VideoId == videoId);
        
        if (targetVideo != null) await connection.DeleteAsync(targetVideo);
    }

    public async Task<Guid?> GetLinkIdByVideoIdAsync(Guid videoId)
    {
        var connection = await _contentDatabaseAccessService.GetAsyncConnection();
        if (connection == null)
        {
            return (null);
        }

        // Follows Content rows whose TargetId is this video through ContentLink to Link; the id is
        // bound through the ? parameter, and LIMIT 1 keeps only one match even when several links
        // qualify.
        var matchedLink = await connection.QueryScalarsAsync<Guid>($@"
            SELECT L.LinkId
            FROM Link L
            INNER JOIN ContentLink CL ON L.LinkId = CL.LinkId
            INNER JOIN Content C ON C.ContentId = CL.ContentId
            WHERE C.TargetId = ?
            LIMIT 1", videoId);
        
        // No matching row gives an empty list and so null; one or more rows give the first LinkId.
        var matchedLinkId = matchedLink.Count > 0 ? matchedLink[0] : (Guid?)null;
        
        return matchedLinkId;
    }
}
