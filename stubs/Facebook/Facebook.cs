// Stand-in for the Facebook SDK (namespace Facebook.Unity): a placeholder so `using Facebook.Unity;` compiles.
namespace Facebook.Unity
{
    public static class FB { }
}
