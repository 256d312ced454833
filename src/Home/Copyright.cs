/*
 * Shows a fixed third-party license notice in a UI Text when the window starts. The notice is a
 * compile-time constant, so showing it needs no file or network access.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Home
{
    public class Copyright : WindowBase
    {
        [SerializeField]
        private Text		smartBeat_;

        /// <summary>
        /// The embedded \n sequences become the line breaks shown in the Text. The notice must be
        /// reproduced as written, so edit only its layout, never its wording.
        /// </summary>
        private const string SmartBeatCopyright = 
            "\nThis following software may be included in this product: SmartBeat SDK. This software contains the following license and notice below:\n\n\n\n\n■google-breakpad( https://chromium.googlesource.com/breakpad/breakpad )\n----\n\n\nCopyright (c) 2006, Google Inc.\nAll rights reserved.\n\nRedistribution and use in source and binary forms, with or without\nmodification, are permitted provided that the following conditions are\nmet:\n\n    * Redistributions of source code must retain the above copyright\nnotice, this list of conditions and the following disclaimer.\n    * Redistributions in binary form must reproduce the above\ncopyright notice, this list of conditions and the following disclaimer\nin the documentation and/or other materials provided with the\ndistribution.\n    * Neither the name of Google Inc. nor the names of its\ncontributors may be used to endorse or promote products derived from\nthis software without specific prior written permission.\n\nTHIS SOFTWARE IS PROVIDED BY THE COPYRIGHT HOLDERS AND CONTRIBUTORS\n\"AS IS\" AND ANY EXPRESS OR IMPLIED WARRANTIES, INCLUDING, BUT NOT\nLIMITED TO, THE IMPLIED WARRANTIES OF MERCHANTABILITY AND FITNESS FOR\nA PARTICULAR PURPOSE ARE DISCLAIMED. IN NO EVENT SHALL THE COPYRIGHT\nOWNER OR CONTRIBUTORS BE LIABLE FOR ANY DIRECT, INDIRECT, INCIDENTAL,\nSPECIAL, EXEMPLARY, OR CONSEQUENTIAL DAMAGES (INCLUDING, BUT NOT\nLIMITED TO, PROCUREMENT OF SUBSTITUTE GOODS OR SERVICES; LOSS OF USE,\nDATA, OR PROFITS; OR BUSINESS INTERRUPTION) HOWEVER CAUSED AND ON ANY\nTHEORY OF LIABILITY, WHETHER IN CONTRACT, STRICT LIABILITY, OR TORT\n(INCLUDING NEGLIGENCE OR OTHERWISE) ARISING IN ANY WAY OUT OF THE USE\nOF THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF SUCH DAMAGE.\n";

        /// <summary>
        /// Unity calls Start once, before the first frame in which this object is active. The text
        /// is therefore already set the first time the window appears.
        /// </summary>
        protected void Start()
        {
            smartBeat_.text = SmartBeatCopyright;
        }
    }
}
