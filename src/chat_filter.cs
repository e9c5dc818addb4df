/*
 * Masks chat words. The text gets a marker prefix and is split on spaces, and each token
 * containing a filter entry anywhere is replaced by as many asterisks as it has characters. Tokens
 * are rejoined with a space after each, leaving out the marker token.
 */
using UnityEngine;

public class chat_filter : MonoBehaviour {
	
	string[] filter={"kir","kos","koon","kun","chos","gooz","goh","jende","tokhmesag",
	"tokhmessag","khomeini","khomeyni","khomeyny","khamenei","khamenee","lashi",
	"jannati","ghahbe","fuck","jendas","gaid","gaeed","ننه","ننت","مادر","خواهر",
	"پدر","بابا","کیر","کون","چوس","کوس","گوز","جنتی","خمینی","خامنه","جاکش",
	"کسکش","jakesh","سنده","sende","عن","آبجی","گوه","توله"};

	public string checkText(string text){
		text="_-_: "+text;
		string result=string.Empty;

		string[] textparts=text.Split(new char[]{' '});

		for(int i=0;i<textparts.Length;i++){
			// Empty tokens from repeated spaces pass this test and come back as extra spaces. Each
			// token is lowercased in place, so the output is lowercase.
			if(textparts[i]!=" " && textparts[i]!="_-_:"){
				for(int j=0;j<filter.Length;j++){

					textparts[i]=textparts[i].ToLower();
					if(textparts[i].IndexOf(filter[j]) != -1){
						// Entry 1 masks a token only if the token lacks "kosh". Either way the
						// first matching entry ends the search, so a token containing "kosh" is
						// kept even when a later entry would match.
						if(j!=1){
							string star=string.Empty;
							for(int l=0;l<textparts[i].Length;l++){
								star+="*";
							}
							textparts[i]=star;
						}else{
							if(textparts[i].IndexOf("kosh")==-1){
								string star=string.Empty;
								for(int l=0;l<textparts[i].Length;l++){
									star+="*";
								}
								textparts[i]=star;
							}
						}
						break;
					}
				}
				result=result+textparts[i]+" ";
			}
		}
		return result;
	}
}
