/*
 * A questionnaire page that hands its source string to GenericInterfacePage and adds no behaviour
 * of its own.
 */
using WELRODEX.Forms.Components;
using HtmlAgilityPack;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WELRODEX.Forms.Pages
{
    public partial class QuestionnairePage : GenericInterfacePage
    {
        public QuestionnairePage ( string src ) : base ( src )
        {
        }
    }
}
