using DranoTor.Modull;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DranoTor.SatinAlma.PlanliMalKabul
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanliMalKabul3
    {
    }
}
