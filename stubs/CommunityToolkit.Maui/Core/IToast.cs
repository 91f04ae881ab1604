// Stand-in for CommunityToolkit.Maui (not served here): the toast's interface and duration.
namespace CommunityToolkit.Maui.Core;

public interface IToast
{
	Task Show(CancellationToken token = default);
}

public enum ToastDuration
{
	Short,
	Long
}
