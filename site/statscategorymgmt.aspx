<%@ Page Language="C#" MasterPageFile="~/lornetix.master" Inherits="StatsCategoryMgmt" Title="DormeRo Server Console - Statistics Categories" %>
<%@ Register TagPrefix="ignav" Namespace="Infragistics.WebUI.UltraWebNavigator" Assembly="Infragistics.Web" %>
<asp:Content ID="cMain" ContentPlaceHolderID="cphMain" runat="server">
    <script type="text/javascript">
        // The page's scripts for the access list tree: they edit the tree's rows ([level, tag, text] in
        // its hidden field, found under the tree's ClientID without underscores) and post them back.
        // A domain row's tag is its page list type (1 allow, 2 revoke); its pages are the rows below it.
        var aclEditRow = -1;
        function aclTree(id) { var f = document.getElementById(id); return { field: f, rows: JSON.parse(f.value), sel: parseInt(f.getAttribute('data-selected'), 10) }; }
        function aclPost(t) { t.field.value = JSON.stringify(t.rows); __doPostBack(t.field.name, ''); }
        function aclEnd(t, i) { var j = i + 1; while (j < t.rows.length && t.rows[j][0] > t.rows[i][0]) j++; return j; }
        function aclShowDomainEdit(name, type) { document.getElementById('txtDomainName').value = name; document.getElementById('ddlDomainType').value = type; document.getElementById('pnlDomainEdit').style.display = 'block'; }
        function btnAddDomain_ClientClick(id) { aclEditRow = -1; aclShowDomainEdit('', '1'); }
        function btnOKDomainEdit_ClientClick(id) {
            var t = aclTree(id), name = document.getElementById('txtDomainName').value, type = document.getElementById('ddlDomainType').value;
            if (aclEditRow < 0) t.rows.push([0, type, name]); else { t.rows[aclEditRow][1] = type; t.rows[aclEditRow][2] = name; }
            aclPost(t);
        }
        function btnEditACLEntry_ClientClick(id) {
            var t = aclTree(id), n;
            if (t.sel < 0) { alert('Select an entry first.'); return; }
            if (t.rows[t.sel][0] == 0) { aclEditRow = t.sel; aclShowDomainEdit(t.rows[t.sel][2], t.rows[t.sel][1]); }
            else if ((n = prompt('Page:', t.rows[t.sel][2]))) { t.rows[t.sel][2] = n; aclPost(t); }
        }
        function btnAddPage_ClientClick(id) {
            var t = aclTree(id), d = t.sel, n;
            if (d < 0) { alert('Select a domain first.'); return; }
            while (t.rows[d][0] > 0) d--;
            if ((n = prompt('Page:', ''))) { t.rows.splice(aclEnd(t, d), 0, [1, '', n]); aclPost(t); }
        }
        function btnDeleteACLEntry_ClientClick(id) { var t = aclTree(id); if (t.sel >= 0) { t.rows.splice(t.sel, aclEnd(t, t.sel) - t.sel); aclPost(t); } }
        function aclMove(id, up) {
            var t = aclTree(id), i = t.sel, e, o, block;
            if (i < 0) return;
            e = aclEnd(t, i);
            if (up) { for (o = i - 1; o >= 0 && t.rows[o][0] > t.rows[i][0]; o--); if (o < 0 || t.rows[o][0] < t.rows[i][0]) return; }
            else { if (e >= t.rows.length || t.rows[e][0] < t.rows[i][0]) return; o = aclEnd(t, e) - (e - i); }
            block = t.rows.splice(i, e - i);
            t.rows.splice.apply(t.rows, [o, 0].concat(block));
            aclPost(t);
        }
        function btnACLEntryUp_ClientClick(id) { aclMove(id, true); }
        function btnACLEntryDown_ClientClick(id) { aclMove(id, false); }
        function ddlACLType_ClientChange() { document.getElementById('aclEntries').style.display = document.getElementById('<%= ddlACLType.ClientID %>').selectedIndex == 0 ? 'none' : 'block'; }
    </script>
    <uc:HeaderTextPanel ID="htpHeaderText" runat="server" />
    <h2>Statistics Categories</h2>
    <asp:MultiView ID="mvMain" runat="server" ActiveViewIndex="0">
        <asp:View ID="vwRuleList" runat="server">
            <asp:GridView ID="gvRuleList" runat="server" AutoGenerateColumns="false" OnRowCommand="gvRuleList_RowCommand" OnRowDataBound="gvRuleList_RowDataBound"
                EmptyDataText="No statistics category rule is set up for this site.">
                <Columns>
                    <asp:BoundField DataField="RuleDescription" HeaderText="Rule" />
                    <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                    <asp:TemplateField HeaderText="Pages in Category">
                        <ItemTemplate><%# Eval("RuleUseCount") %><%# (bool)Eval("ServiceProcessing") ? " *" : "" %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lbEditRule" runat="server" CommandName="EditRule" CommandArgument='<%# Eval("ACLID") %>'>Edit</asp:LinkButton>
                            <asp:LinkButton ID="lbDelRule" runat="server" CommandName="DelRule" CommandArgument='<%# Eval("ACLID") %>' OnClientClick="return confirm('Delete this rule?');">Delete</asp:LinkButton>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Label ID="lblFootNote" runat="server" Visible="false" Text="* The service has not yet sorted the statistics by this rule's latest access list." />
            <p><asp:Button ID="btnNewRule" runat="server" Text="New Rule" OnClick="btnNewRule_Click" /></p>
        </asp:View>
        <asp:View ID="vwEditRule" runat="server">
            <table>
                <tr><td>Rule description:</td><td><asp:TextBox ID="txtRuleDesc" runat="server" /></td></tr>
                <tr><td>Category:</td><td><asp:TextBox ID="txtRuleCat" runat="server" /></td></tr>
            </table>
            <asp:Button ID="btnEditACL" runat="server" Text="Edit Access List" OnClick="btnEditACL_Click" />
            <asp:Button ID="btnSaveRule" runat="server" Text="Save Rule" OnClick="btnSaveRule_Click" />
            <asp:Button ID="btnCancelEditRule" runat="server" Text="Cancel" OnClick="btnCancelEditRule_Click" />
        </asp:View>
        <asp:View ID="vwEditACL" runat="server">
            <p>Pages counted: <asp:DropDownList ID="ddlACLType" runat="server">
                <asp:ListItem>Every page</asp:ListItem>
                <asp:ListItem>Only the listed domains and pages</asp:ListItem>
                <asp:ListItem>All but the listed domains and pages</asp:ListItem>
            </asp:DropDownList></p>
            <div id="aclEntries">
                <ignav:UltraWebTree ID="tvACLMain" runat="server" />
                <asp:Button ID="btnAddDomain" runat="server" Text="Add Domain" />
                <asp:Button ID="btnAddPage" runat="server" Text="Add Page" />
                <asp:Button ID="btnEditACLEntry" runat="server" Text="Edit" />
                <asp:Button ID="btnDeleteACLEntry" runat="server" Text="Delete" />
                <asp:Button ID="btnACLEntryUp" runat="server" Text="Up" />
                <asp:Button ID="btnACLEntryDown" runat="server" Text="Down" />
                <div id="pnlDomainEdit" style="display: none">
                    Domain: <input type="text" id="txtDomainName" />
                    Pages: <select id="ddlDomainType"><option value="1">only the listed pages</option><option value="2">all but the listed pages</option></select>
                    <asp:Button ID="btnOKDomainEdit" runat="server" Text="OK" />
                    <asp:Button ID="btnCancelDomainEdit" runat="server" Text="Cancel" />
                    <asp:Button ID="btnCancelDomainEdit_hid" runat="server" style="display: none" />
                </div>
            </div>
            <asp:Button ID="btnSaveACL" runat="server" Text="Keep Access List" OnClick="btnSaveACL_Click" />
            <asp:Button ID="btnCancelACL" runat="server" Text="Cancel" OnClick="btnCancelACL_Click" />
        </asp:View>
    </asp:MultiView>
</asp:Content>
