/*
 * Edit-mode tool that fills the plugin's achievement and leaderboard lists from tab-separated
 * text. Ticking addAchievements or addLeaderboards makes the next Update build that list once and
 * clear the box. Entries are rewritten in place, appended when missing, and trimmed to the
 * configured count.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class __AddAchievements : MonoBehaviour {
	public string baseIDAndroid;
	public string baseIDIOS;
	public bool availableOnAndroid;
	public bool availableOnIos;
	public string suffixDescIOS;
	public PluginScript ps;
	
	[Header("Achievements")]
	public int nbAchievements;
	public string prefixAchiev;
	public bool incrementIDAchiev;
	public bool addAchievements;
	public string allAchievDesc;
	
	private List<string> allAchievDescs = new List<string>();
	
	[Header("Leaderboards")]
	public int nbLeaderboards;
	public string prefixLead;
	public bool incrementIDLead;
	public bool addLeaderboards;
	public string allLeadDesc;
	
	private List<string> allLeadDescs = new List<string>();
	
	    void Update() 
		{
	    	if(addAchievements) {
				AddAchievements();
				addAchievements = false;
			}
			if(addLeaderboards) {
				AddLeaderboards();
				addLeaderboards = false;
			}
	    }
	
	private void SplitAchievDesc()
	{
		allAchievDescs.Clear();
		if(string.IsNullOrEmpty(allAchievDesc))
			return;
		// Splits on tabs, skips empty pieces and drops one leading space: for a, tab, space b, two
		// tabs, c, the list becomes a, b, c.
		var split = allAchievDesc.Split("\t".ToCharArray());
		for(int i = 0;i<split.Length;i++) {
			if(!string.IsNullOrEmpty(split[i])){
				if(string.IsNullOrEmpty(split[i].Substring(0,1)) || split[i].Substring(0,1) == " "){
					split[i] = split[i].Substring(1,split[i].Length-1);
				}
					
				allAchievDescs.Add(split[i]);
			}
		}
	}
	
	private void SplitLeadDesc()
	{
		allLeadDescs.Clear();
		if(string.IsNullOrEmpty(allLeadDesc))
			return;
		var split = allLeadDesc.Split("\t".ToCharArray());
		for(int i = 0;i<split.Length;i++) {
			if(!string.IsNullOrEmpty(split[i])){
				if(string.IsNullOrEmpty(split[i].Substring(0,1)) || split[i].Substring(0,1) == " "){
					split[i] = split[i].Substring(1,split[i].Length-1);
				}
				allLeadDescs.Add(split[i]);
			}
		}
	}
	
	private void AddAchievements()
	{
		SplitAchievDesc();
		if(allAchievDescs == null || allAchievDescs.Count == 0) {
			return;
		}
		
		
		// Needs at least nbAchievements descriptions, since entry i reads allAchievDescs[i] and
		// fewer throw.
		for(int i = 0;i<nbAchievements;i++) {
			PluginProps.Achievement ach = new PluginProps.Achievement();
			
			// The ID is base plus prefix plus the 1-based index when incrementIDAchiev is set:
			// base B, prefix a and i 0 give Ba1. A platform left off gets an empty ID.
			ach.idAndroid = availableOnAndroid?(baseIDAndroid+prefixAchiev+(incrementIDAchiev==true?(i+1).ToString():string.Empty)):string.Empty;
			ach.idIOS = availableOnIos?(baseIDIOS+prefixAchiev+(incrementIDAchiev==true?(i+1).ToString():string.Empty)):string.Empty;
			ach.name = allAchievDescs[i];
			ach.description = allAchievDescs[i];
			// The same description fills every text field; only the iOS reference name gets
			// suffixDescIOS in front.
			ach.iosReferenceName = suffixDescIOS+allAchievDescs[i];
			ach.iosBeforeEarn = allAchievDescs[i];
			ach.iosAfterEarn = allAchievDescs[i];
			ach.points = 10;
			ach.maximum = -1;
			
			
			if(i < ps.listAchievements.Count) {
				ps.listAchievements[i] = ach;
			}
			else {
				ps.listAchievements.Add(ach);
			}
		}
		
		if(ps.listAchievements.Count>nbAchievements) {
			// Removes from the end so the remaining indexes stay valid, leaving exactly
			// nbAchievements entries.
			for(int i = ps.listAchievements.Count-1; i >= nbAchievements ; i--){
				ps.listAchievements.RemoveAt(i);
			}
		}
		
		
		
		
		
	}
	
	private void AddLeaderboards()
	{
		SplitLeadDesc();
		if(allLeadDescs == null || allLeadDescs.Count == 0) {
			return;
		}
		// Same rebuild as for achievements, with one description per board and every board marked
		// ascending.
		for(int i = 0;i<nbLeaderboards;i++) {
			PluginProps.Leaderboard l = new PluginProps.Leaderboard();
			l.idAndroid = availableOnAndroid?(baseIDAndroid+prefixLead+(incrementIDLead==true?(i+1).ToString():string.Empty)):string.Empty;
			l.idIOS = availableOnIos?(baseIDIOS+prefixLead+(incrementIDLead==true?(i+1).ToString():string.Empty)):string.Empty;
			l.name = allLeadDescs[i];
			l.description = allLeadDescs[i];
			l.ascending = true;
			
			if(i < ps.listLeaderboards.Count) {
				ps.listLeaderboards[i] = l;
			}
			else {
				ps.listLeaderboards.Add(l);
			}
		}
		
		if(ps.listLeaderboards.Count>nbLeaderboards) {
			for(int i = ps.listLeaderboards.Count-1; i >= nbLeaderboards ; i--){
				ps.listLeaderboards.RemoveAt(i);
			}
		}
	}
}
