using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class LoadImageExTests
    {
        /// <summary>A picture object that a host could pass; any call on it fails.</summary>
        class Picture : RealProxy
        {
            public Picture() : base(typeof(stdole.IPicture)) { }
            public override IMessage Invoke(IMessage msg) { throw new NotSupportedException(); }
        }

        [Fact]
        public void MakeTransparentShowsTheErrorAndHandsBackThePictureItCouldNotConvert()
        {
            // Mono cannot convert OLE pictures (AxHost), so this is the path it always takes.
            LoadImageEx.ImageUtils utils = new LoadImageEx.LoadImageEx();
            stdole.IPicture source = (stdole.IPicture)new Picture().GetTransparentProxy();
            stdole.IPicture result = null;
            Assert.Single(Support.Answering(DialogResult.OK, () => result = utils.MakeTransparent(source)));
            Assert.Same(source, result);
        }
    }
}
