// Stand-in for the ad network's bridge (adControl): no ad network runs here, so each call prints
// what the network would do.
using System;

public class adControl
{
    public static void iniAdControl()
    {
        Console.WriteLine("adControl: ads set up");
    }

    public static void showAd(int place)
    {
        Console.WriteLine("adControl: show ad at place " + place);
    }

    public static void hideAd()
    {
        Console.WriteLine("adControl: hide ad");
    }

    public static void share()
    {
        Console.WriteLine("adControl: share");
    }
}
