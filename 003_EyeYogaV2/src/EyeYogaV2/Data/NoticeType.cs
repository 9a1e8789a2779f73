/*
 * Enum separating notice entries from activity entries, numbered 0 and 1.
 */
namespace EyeYogaV2.Data
{
    public enum NoticeType
    {
        notice = 0,
        activity = 1
    }
}
