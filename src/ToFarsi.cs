/*
 * Shapes a string of Persian letters for display. Each letter found in code_ASCII is replaced by
 * the alphabet form chosen by whether its neighbours join to it, and the result can be reversed
 * while runs of digits keep their reading order. The work lists are fields that each call clears
 * and refills, and ch is static, so all instances share it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToFarsi : MonoBehaviour {
	bool state1,state2,keep;
	
	/// <summary>
	/// Four groups of 34 forms follow the order of the first 34 code_ASCII entries; a letter at
	/// index c takes alphabet[c], plus 34 when the previous letter joins, plus 68 when a table
	/// letter follows, and plus 102 for both.
	/// </summary>
	string[] alphabet={"ا","آ","ب","پ","ت","ث","ج","چ","ح","خ","د","ذ","ر","ز","ژ","س","ش","ص","ض","ط","ظ","ع","غ","ف","ق","ک","گ","ل","م","ن","و","ه","ی","ﺉ",
						"ﺎ","ﺂ","ﺐ","ﭗ","ﺖ","ﺚ","ﺞ","ﭻ","ﺢ","ﺦ","ﺪ","ﺬ","ﺮ","ﺰ","ﮋ","ﺲ","ﺶ","ﺺ","ﺾ","ﻄ","ﻈ","ﻊ","ﻎ","ﻒ","ﻖ","ﻚ","ﮓ","ﻞ","م","ن","ﻮ","ﻪ","ﻰ","ﺊ",
						"ا","آ","ﺑ","ﭘ","ﺗ","ﺛ","ﺟ","ﭼ","ﺣ","ﺧ","د","ذ","ر","ز","ژ","ﺳ","ﺷ","ﺻ","ﺿ","ط","ظ","ﻋ","ﻏ","ﻓ","ﻗ","ﻛ","ﮔ","ﻟ","ﻣ","ﻧ","و","ﻫ","ﻳ","ﺋ",
						"ﺎ","ﺂ","ﺒ","ﭙ","ﺘ","ﺜ","ﺠ","ﭽ","ﺤ","ﺨ","ﺪ","ﺬ","ﺮ","ﺰ","ﮋ","ﺴ","ﺸ","ﺼ","ﻀ","ﻄ","ﻈ","ﻌ","ﻐ","ﻔ","ﻘ","ﻜ","ﮕ","ﻠ","ﻤ","ﻨ","ﻮ","ﻬ","ﻴ","ﺌ","ي"};
						
	/// <summary>
	/// Only the first 34 entries are letters shaped through the alphabet table. Entry 34 (1740) is
	/// also remapped for a single character; the entries after it only in the first pass of longer
	/// strings.
	/// </summary>
	int[] code_ASCII={1575,1570,1576,1662,1578,1579,1580,1670,1581,1582,1583,1584,1585,1586,1688,1587,1588,1589,1590,1591,1592,1593,1594
     				,1601,1602,1705,1711,1604,1605,1606,1608,1607,1610,1574,1740,1603,1609,8207};

	System.Collections.Generic.List<string> matn_array=new List<string>();
	System.Collections.Generic.List<int> harf_array=new List<int>();
	string matn=string.Empty;
	static char[] ch;
	int j;
	
	public string tabdilfarsi(bool reverse,string str){
		matn=string.Empty;
		matn_array.Clear();
		harf_array.Clear();
		ch=null;
		// An empty input skips both branches and returns string.Empty, and a null input throws
		// here.
		ch=str.ToCharArray();
		
		for(int i=0;i<ch.Length;i++){
			// harf_array records the table index found at each position; positions that are not
			// letters keep 0.
			harf_array.Add(0);
		}
		
		//if string is singler
		if(ch.Length==1){
			for(int i=0;i<35;i++){
     			if(code_ASCII[i]==ch[0]){
					if(code_ASCII[i]==1740){
						ch[0]=System.Convert.ToChar(1610);
					}else{
						ch[0]=System.Convert.ToChar(code_ASCII[i]);
					}
					break;
				}
			}
			return ch[0].ToString();
		}
		
		//if string is not singler
		if(ch.Length>1){
			// This first pass folds the tail entries of code_ASCII into main ones: entries 34 and
			// 36 become 1610, entry 35 becomes 1705 and entry 37 becomes character 0, so the
			// shaping pass below meets only the main letters.
			for(int i=0;i<ch.Length;i++){
	     		for(j=0;j<38;j++){
	     			if(code_ASCII[j]==ch[i]){
	     				if(code_ASCII[j]==1740 || code_ASCII[j]==1609){
	     					ch[i]=System.Convert.ToChar(1610);
	     					
	     				}else if(code_ASCII[j]==1603){
	     					ch[i]=System.Convert.ToChar(1705);
	     					
	     				}else if(code_ASCII[j]==8207){
	     					ch[i]=System.Convert.ToChar(0);
	     					
	     				}
	     			}
	     		}
	     	}
			
	     	for(int i=0;i<ch.Length;i++){
				int plus=0,c=0;
	     		
	     		// c is the letter's table index; keep stays false when nothing matches, and the
	     		// character is then copied through unshaped.
	     		for(j=0;j<35;j++){
	     			if(code_ASCII[j]==ch[i]){
	     				c=j;
	     				harf_array[i]=j;
	   					keep=true;
	     				break;
	     			}
	     			keep=false;
	     		}
	   			
	     		if(keep){
		     		//if previous charechter has connection
		     		if(i-1<0){
		     			state1=false;
		     		}else{
		     			for(j=0;j<35;j++){
				     		if(ch[i-1]==code_ASCII[j]){
				     			state1=true;
				     			
				     			// A previous letter at table index 0, 1, 10 to 14 or 30 adds
				     			// nothing, so the current letter is shaped as if nothing joined
				     			// before it.
				     			if(harf_array[i-1]!=0 && harf_array[i-1]!=1 && harf_array[i-1]!=10 && harf_array[i-1]!=11 && harf_array[i-1]!=12 && harf_array[i-1]!=13 && harf_array[i-1]!=14 && harf_array[i-1]!=30){
				     				plus+=34;
				     			}
				     			break;
				     		}
				     		state1=false;
				     	}
		     		}
			     	
			     	//if next charechter has connection
			     	if((i+1)>(ch.Length-1)){
			     		state2=false;
			     	}else{
			     		for(j=0;j<35;j++){
						     if(ch[i+1]==code_ASCII[j]){
						     	state2=true;
						     	// Only whether the next character is a table letter matters here.
						     	// Example: c=2 with a joining previous letter and a letter after
						     	// gives plus=102, so alphabet[104] is used.
						     	plus+=68;
						     	break;
						     }
						     state2=false;
						 }
			     	}
			    }
			    
			    if(keep){
			     	matn_array.Add(alphabet[c+plus]);
			     }else{
			     	matn_array.Add(ch[i].ToString());
				 }
	     	}
	     	//if string is not reverse
	     	if(!reverse){
	     		for(int i=0;i<matn_array.Count;i++){
		     		matn+=matn_array[i];
		     	}
				// Commas are removed after joining, on both output paths.
				matn=matn.Replace(",",string.Empty);
	     		return matn;
			}
	     	
	     	//if string is reverse
			System.Collections.Generic.List<string> temp_match=new List<string>();
			System.Collections.Generic.List<int> marker=new List<int>();
			for(int i=0;i<matn_array.Count;i++){
				bool keep=true;
				temp_match.Clear();
				marker.Clear();
				if(matn_array[i][0]>=48 && matn_array[i][0]<=57){
					temp_match.Add(matn_array[i]);
					marker.Add(i);
					while(keep){
						if((i+1)<matn_array.Count){
							i++;
							if(matn_array[i][0]>=48 && matn_array[i][0]<=57){
								temp_match.Add(matn_array[i]);
								marker.Add(i);
							}else{
								keep=false;
							}
						}else{
							keep=false;
							continue;
						}
					}
				}
				
				if(temp_match.Count>=2){
					temp_match.Reverse();
					for(int k=0;k<temp_match.Count;k++){
						matn_array[marker[k]]=temp_match[k];
					}
				}
				
			}
			
			// Swaps each entry in the first half with its mirror, reversing the list in place; an
			// odd middle entry stays put.
			j=matn_array.Count-1;
			int q=matn_array.Count/2;
			if(q==0){
				q=1;
			}
			
			for(int i=0;i<q;i++){
				string temp=matn_array[j];
				matn_array[j]=matn_array[i];
				matn_array[i]=temp;
				j--;
			}
			
			for(int i=0;i<matn_array.Count;i++){
				matn+=matn_array[i];
			}
			matn=matn.Replace(",",string.Empty);
    		return matn;
		}
		return (string.Empty);
	}
}
