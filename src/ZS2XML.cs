using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class ZS2XML
{
    public static Dictionary <string, string> _regexReplacesOLD;
    private static string output;

    static ZS2XML ()
    {
                   // The \b anchors keep STATE and ITEM from matching inside ENDSTATE and ENDITEM,
                   // and (.*) is greedy and stops at a line end, so each tag belongs on its own
                   // line; for example FLOAT[Gold:10] becomes a Variable element named Gold of
                   // type Float holding 10.
                   Dictionary<string, string> regexReplace2NewType = new Dictionary<string, string>
    {
        {@"\bITEM\[(.*)\]"        ,"<AdventureItemDef FirstState=\"$1\">"},
        {@"\bENDITEM"             ,"</AdventureItemDef>"},
        {@"\bCHARACTER\[(.*)\]"   ,"<AdventureCharacterDef FirstState=\"$1\">"},
        {@"\bENDCHARACTER"        ,"</AdventureCharacterDef>"},
        {@"\bSCENE\[(.*)\]"       ,"<AdventureSceneDef FirstState=\"$1\">"},
        {@"\bENDSCENE"            ,"</AdventureSceneDef>"},
        {@"\bSTATES"              ,"<States>"},
        {@"\bENDSTATES"           ,"</States>"},
        {@"\bSTATE\[(.*):(.*)\]"  ,"<State ID=\"$1\" Extends=\"$2\"><Script>"},
        {@"\bSTATE\[(.*)\]"       ,"<State ID=\"$1\"><Script>"},
        {@"\bENDSTATE"            ,"</Script></State>"},
        {@"\bIF\[(.*)\]"          ,"<Condition Expression=\"$1\"><OnTrue>"},
        {@"\bENDIF"               ,"</OnTrue></Condition>"},
        {@"\bVARIABLES"           ,"<Variables>"},
        {@"\bENDVARIABLES"        ,"</Variables>"},
        {@"\/\*"                  ,"<!--"},
        {@"\*\/"                  ,"-->"},
        {@"\bSTRING\[(.*):(.*)\]" ,"<Variable Name=\"$1\" Type=\"String\">$2</Variable>"},
        {@"\bFLOAT\[(.*):(.*)\]"  ,"<Variable Name=\"$1\" Type=\"Float\">$2</Variable>"}
    };
        
        _regexReplacesOLD = regexReplace2NewType;
        output = string.Empty;


    }

    public static string Translate (string input)
    {
        output = input;
        // The result depends on replacement order: ENDSTATES must be rewritten before ENDSTATE,
        // which would otherwise leave a stray S, and STATE[a:b] before the one-part STATE pattern,
        // which would otherwise give ID="a:b".
        foreach (string pattern in _regexReplacesOLD.Keys)
        {
             output = Regex.Replace(output, pattern, _regexReplacesOLD[pattern]);
        }
        return output;
    }
}
