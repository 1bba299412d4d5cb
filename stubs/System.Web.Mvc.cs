// Stand-in for System.Web.Mvc.SelectListItem (ASP.NET MVC, not served for .NET 10):
// only the two members the console uses, a display text and its value.
namespace System.Web.Mvc
{
    public class SelectListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
