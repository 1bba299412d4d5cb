using System;
using RazorEngine.Templating;

namespace RazorEngine
{
    public static class Engine
    {
        public static IRazorEngineService Razor { get; }
    }
}
namespace RazorEngine.Configuration
{
    public static class NamespacePlaceholder
    {
    }
}
namespace RazorEngine.Templating
{
    public interface IRazorEngineService
    {
    }

    public static class RazorEngineServiceExtensions
    {
        public static string RunCompile(this IRazorEngineService service, string templateSource, string name, Type modelType = null, object model = null) { throw new NotImplementedException(); }
    }
}
