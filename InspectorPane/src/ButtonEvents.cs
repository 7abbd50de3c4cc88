/*
 * Declares a COM dispatch interface of twelve button callbacks, plus one delegate per callback
 * with the same parameter list.
 */
using System;
using System.Runtime.InteropServices;

namespace InspectorPane {
    /// <summary>
    /// AddContact alone takes an email string; the other Add callbacks take an integer id, and the
    /// New callbacks take no arguments.
    /// </summary>
    public delegate void AddContactDelegate(string email);
    public delegate void AddMailingListDelegate(int id);
    public delegate void AddTemplateDelegate(int id);
    public delegate void AddParagraphDelegate(int id);
    public delegate void AddLinkDelegate(int id);
    public delegate void AddAttachmentDelegate(int id);
    public delegate void AddGraphicsDelegate(int id);
    public delegate void NewTemplateDelegate();
    public delegate void NewParagraphDelegate();
    public delegate void NewLinkDelegate();
    public delegate void NewAttachmentDelegate();
    public delegate void NewGraphicDelegate();

    /// <summary>
    /// IDispatch-only exposure means COM clients reach these methods by late-bound name lookup, and
    /// the fixed Guid is the interface's COM identity.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("24e09397-581e-44ee-81d5-d917f34293a3")]
    public interface ButtonEvents {
        void AddContact(string email);
        void AddMailingList(int id);
        void AddTemplate(int id);
        void AddParagraph(int id);
        void AddLink(int id);
        void AddAttachment(int id);
        void AddGraphics(int id);
        void NewTemplate();
        void NewParagraph();
        void NewLink();
        void NewAttachment();
        void NewGraphic();
    }
}
