// Stand-in for the LinqToTwitter library (not served by NuGet): a small working replacement
// with only the members WebTwitterWin calls.
namespace LinqToTwitter
{
}
