/*
 * Holds one analyzer path, kept exactly as passed in, in the public Include field.
 */
using UnityEngine;

namespace PELTARO.MSBuild{
    public class AnalyzerItem
    {
        public string Include;
        public AnalyzerItem(string path){
            Include = path;
        }
    }
    
}
