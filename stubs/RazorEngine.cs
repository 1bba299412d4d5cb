// Stand-in for RazorEngine (not served for .NET 10): Engine.Razor.RunCompile hands the template
// on to RazorLight, which compiles it with the model type its @model line names and renders it.
// RazorLight is asynchronous; RunCompile waits for the result, as RazorEngine's call returns it.
using System;
using RazorEngine.Templating;
using RazorLight;

namespace RazorEngine
{
    public static class Engine
    {
        public static IRazorEngineService Razor { get; } = new RazorEngineService();
    }
}
namespace RazorEngine.Templating
{
    public interface IRazorEngineService
    {
    }

    internal class RazorEngineService : IRazorEngineService
    {
        internal readonly RazorLightEngine Light = new RazorLightEngineBuilder().UseNoProject().SetOperatingAssembly(typeof(RazorEngineService).Assembly).Build();
    }

    public static class RazorEngineServiceExtensions
    {
        public static string RunCompile(this IRazorEngineService service, string templateSource, string name, Type modelType = null, object model = null)
        {
            return ((RazorEngineService)service).Light.CompileRenderStringAsync(name, templateSource, model).GetAwaiter().GetResult();
        }
    }
}
