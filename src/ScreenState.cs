/*
 * Base for full-screen states that keeps the viewport and a lookup that returns asset bundles by
 * name. Each subclass loads its own bundle into assets through that lookup.
 */
using Microsoft.Xna.Framework.Graphics;

namespace LD38
{
    public abstract class ScreenState : State
    {
        protected AssetBundle assets;
        protected BundleRetriever assetRetriever;
        protected Viewport viewport;

        public ScreenState(StateMachine stateMachine, BundleRetriever assetRetriever, Viewport viewport) : base(stateMachine)
        {
            this.assetRetriever = assetRetriever;
            this.viewport = viewport;
        }
    }
    
    public delegate AssetBundle BundleRetriever(string name);
}
